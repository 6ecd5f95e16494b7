/*
 * Delivers push payloads to the simulated phone and taps the resulting notification. A tap selects
 * the profile named by cd_pessoa and syncs behind a loading screen. It then opens the page named
 * by tela, titled by titulo_tela. A payload missing a key, or naming an unknown person, profile or
 * screen, leaves the timeline open under an error dialog. Dados builds the three required keys
 * plus any extra pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Core.Interfaces;
using Core.ViewModels;
using Phone;
using Xunit;

namespace Core.Tests.Jobs
{
    public class PushTests
    {
        static Dictionary<string, string> Dados(string cdPessoa, string tela, params string[] outros)
        {
            // Every payload starts with the three keys a tap needs; titulo_tela is fixed to
            // "Aviso", which becomes the opened page's title.
            var dados = new Dictionary<string, string> { ["cd_pessoa"] = cdPessoa, ["tela"] = tela, ["titulo_tela"] = "Aviso" };
            // outros is read as key, value pairs: ("cd_rotina", "2401") sets dados["cd_rotina"] to
            // "2401". An odd count throws on the last key, and a repeated key overwrites the
            // earlier value.
            for (var i = 0; i < outros.Length; i += 2) dados[outros[i]] = outros[i + 1];
            return dados;
        }

        [Fact]
        public void TocarANotificacaoSelecionaOPerfilSincronizaEAbreATela()
        {
            var telefone = Aplicativo.Logado();
            // This payload has only cd_pessoa plus a separate body, so its notification gets the
            // default title asserted below.
            telefone.EntregarPush(new Dictionary<string, string> { ["cd_pessoa"] = "1002" }, corpo: "Corpo da notificação");
            // Here title and body travel inside the data and become the notification's title and
            // text.
            telefone.EntregarPush(Dados("1003", "ROTINA_DETALHE", "cd_rotina", "2401", "title", "Rotina do dia", "body", "Confira a rotina de hoje."));

            Assert.Equal(new[] { ("Talvaren", "Corpo da notificação"), ("Rotina do dia", "Confira a rotina de hoje.") },
                         telefone.Notificacoes.Select(n => (n.Title, n.Text)));
            var telas = new List<string>();
            // Records every screen state the phone reports, so the brief loading screen can be
            // checked after the tap finishes.
            telefone.Mudou += telas.Add;
            telefone.TocarNotificacao();

            Assert.Contains(telas, t => t.Contains("loading: Carregando informações"));
            Assert.Equal("page: Aviso [RotinaDetalheView]", telefone.Tela);
            Assert.Equal(2401, telefone.ViewModel<RotinaDetalheViewModel>().Rotina?.CdRotina);
            // The selection is saved in the configuration repository, not only shown in the menu.
            Assert.Equal("Beatriz Costa", App.Container.Resolve<IConfiguracaoRepository>().Carregar().ObjPerfilSelecionado.ObjPessoa.DsNome);
            Assert.Equal(("Beatriz Costa", false), (Aplicativo.MenuLateral.NomeAluno, Aplicativo.MenuLateral.Menus.SelectMany(g => g).Any(m => m.DsChave == "MENU-MENSALIDADE")));
        }

        [Fact]
        public void PushSoDeDadosSemCorpoMostraANotificacao()
        {
            var telefone = Aplicativo.Logado();
            telefone.EntregarPush(Dados("1002", "NOTICIA", "cd_noticia", "1701", "title", "Nova notícia"));

            // A data-only push still raises a notification, with the data's title and no text.
            Assert.Equal(("Nova notícia", null), telefone.Notificacoes.Select(n => (n.Title, n.Text)).Single());
        }

        /// <summary>
        /// Each tela value a push may carry, mapped to the page type it is expected to open.
        /// </summary>
        static readonly Dictionary<string, string> Telas = new Dictionary<string, string>
        {
            ["AULA"] = "AulaAndroidView", ["AULA_LISTA"] = "AulaListaView", ["AULA_DETALHE"] = "AulaDetalheView",
            ["AVALIACAO_INSTITUCIONAL"] = "AvaliacaoInstitucionalView", ["AVALIACAO_INSTITUCIONAL_DETALHE"] = "AvaliacaoInstitucionalDetalheView",
            ["BOLETIM"] = "BoletimAndroidView", ["BOLETIM_LISTA"] = "BoletimListaView", ["BOLETIM_DETALHE"] = "BoletimDetalheView",
            ["CANTINA"] = "CantinaView", ["CURSO"] = "CursoView", ["GALERIA_FOTO"] = "GaleriaFotoView", ["HORARIO"] = "HorarioView",
            ["MATERIAL_APOIO"] = "MaterialApoioView", ["MATERIAL_APOIO_LISTA"] = "MaterialApoioListaView", ["MATERIAL_APOIO_DETALHE"] = "MaterialApoioDetalheView",
            ["MATRICULA"] = "MatriculaView", ["MENSALIDADE"] = "MensalidadeView", ["MENSALIDADE_DETALHE"] = "MensalidadeDetalheView",
            ["NOTICIA"] = "NoticiaView", ["NOTICIA_DETALHE"] = "NoticiaDetalheView", ["PARECER_DESCRITIVO"] = "ParecerDescritivoView",
            ["RECADO"] = "RecadoView", ["RECADO_DETALHE"] = "RecadoDetalheView", ["ROTINA"] = "RotinaView", ["ROTINA_DETALHE"] = "RotinaDetalheView",
            ["TAREFA"] = "TarefaView", ["TAREFA_DETALHE"] = "TarefaDetalheView", ["TERMINAL_ACESSO"] = "TerminalAcessoView", ["MENU_CUSTOMIZADO"] = "MenuCustomizadoView"
        };

        [Fact]
        public void CadaTelaDoPushAbreSuaPaginaComAsChavesDoPayload()
        {
            var telefone = Aplicativo.Logado();
            var abertas = new Dictionary<string, string>();
            // One phone handles every screen in turn. Each push carries every id key any screen
            // might read, so each page finds its own.
            foreach (var tela in Telas.Keys)
            {
                // Lucas's content, except the routine and the descriptive report of Beatriz's class.
                telefone.EntregarPush(Dados(tela.StartsWith("ROTINA") || tela == "PARECER_DESCRITIVO" ? "1003" : "1002", tela,
                    "cd_turma_etapa", tela == "AVALIACAO_INSTITUCIONAL_DETALHE" ? "2012" : "2011", "cd_disciplina", "41", "cd_matricula", "301", "cd_turma", "201",
                    "cd_aula_aluno", "951", "cd_avaliacao", "1801", "cd_fi_prova", "802", "cd_material_apoio", "2101", "cd_mensalidade", "1301",
                    "cd_noticia", "1701", "cd_recado", "1602", "cd_rotina", "2401", "cd_tarefa", "2501", "cd_menu_customizado", "601"), corpo: tela);
                telefone.TocarNotificacao();
                // The page's view model is captured first so the wait can poll its IsBusy flag.
                var pagina = (BaseViewModel)telefone.Pagina.BindingContext;
                telefone.AguardarAte(() => !pagina.IsBusy);
                // The page name gets a suffix if it is still loading or a dialog is open, so the
                // final comparison fails and shows the page.
                abertas[tela] = telefone.Pagina.GetType().Name + (pagina.IsBusy ? " (carregando)" : "") + (telefone.Dialogo != null ? " " + telefone.Dialogo : "");
            }

            Assert.Equal(Telas, abertas);
        }

        [Theory]
        [InlineData("cd_pessoa", null, "O parâmetro \"cd_pessoa\" não foi informado.")]
        [InlineData("tela", null, "O parâmetro \"tela\" não foi informado.")]
        [InlineData("titulo_tela", null, "O parâmetro \"titulo_tela\" não foi informado.")]
        [InlineData("cd_pessoa", "9999", "As informações do aluno não foram carregadas.")]
        [InlineData("cd_pessoa", "1001", "Um perfil para o aluno não foi encontrado.")]
        [InlineData("tela", "BOLETO", "O valor do parâmetro \"tela\" é inválido. Valor informado: BOLETO")]
        public void UmPayloadQueNaoServeMostraAMensagem(string chave, string valor, string mensagem)
        {
            var telefone = Aplicativo.Logado();
            var dados = Dados("1002", "NOTICIA");
            // A null value removes the key; any other value replaces it. For example ("tela",
            // "BOLETO") keeps person 1002 but names a screen the app rejects.
            if (valor == null) dados.Remove(chave); else dados[chave] = valor;
            telefone.EntregarPush(dados, "Aviso", "Corpo");

            telefone.TocarNotificacao();

            Assert.Equal($"Ops, algo está errado: Não foi possível carregar a notificação push. {mensagem} [Ok, entendi]", telefone.Dialogo?.ToString());
            Assert.Contains("page: Linha do tempo [TimelineView]", telefone.Tela);
        }
    }
}
