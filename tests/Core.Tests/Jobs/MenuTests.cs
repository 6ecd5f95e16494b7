/*
 * Checks the side menu of the signed-in profile: header, group titles and item labels. It then
 * taps every item once and checks where each lands. The enrollment item opens a modal that is
 * closed before the next tap. A custom menu set to open outside the app records a browser link.
 * Every other key must open the page mapped in Paginas, with no modal left open.
 */
using System.Collections.Generic;
using System.Linq;
using Core.ViewModels;
using Xamarin.Forms;
using Xunit;
using static Core.Tests.Aplicativo;

namespace Core.Tests.Jobs
{
    public class MenuTests
    {
        // The page each menu key of the seed opens (MENU-PERFIL / MENU-GERENCIAR-PERFIL: PerfilTests).
        static readonly Dictionary<string, string> Paginas = new Dictionary<string, string>
        {
            ["MENU-BOLETIM"] = "BoletimAndroidView", ["MENU-AULA"] = "AulaAndroidView", ["MENU-MATERIAL-APOIO"] = "MaterialApoioView",
            ["MENU-HORARIO"] = "HorarioView", ["MENU-TAREFA"] = "TarefaView", ["MENU-LINHA-DO-TEMPO"] = "TimelineView",
            ["MENU-MENSALIDADE"] = "MensalidadeView", ["MENU-NOTICIA"] = "NoticiaView", ["MENU-CURSO"] = "CursoView",
            ["MENU-AVALIACAO-INSTITUCIONAL"] = "AvaliacaoInstitucionalView", ["MENU-GALERIA-FOTO"] = "GaleriaFotoView",
            ["MENU-TERMINAL-ACESSO"] = "TerminalAcessoView", ["MENU-CANTINA"] = "CantinaView", ["MENU-RECADO"] = "RecadoView",
            ["MENU-CONFIGURACAO"] = "ConfiguracaoView", ["MENU-PARECER-DESCRITIVO"] = "ParecerDescritivoView", ["MENU-ROTINA"] = "RotinaView",
            ["INTERNO-MENU-CUSTOMIZADO"] = "MenuCustomizadoView"
        };

        [Fact]
        public void MenuMostraOPerfilEOsGruposDaTurmaECadaItemAbreSuaTela()
        {
            var telefone = Aplicativo.Logado();

            Assert.Equal(("Lucas Costa", "Colégio Talvaren", Servidor.Url + "/foto-perfil/1002"), (MenuLateral.NomeAluno, MenuLateral.NomeInstituicao, MenuLateral.FotoAluno));
            // The fourth group is expected to have an empty title.
            Assert.Equal(new[] { "Meu curso", "Aplicativo", "Mensagens", "", "Ajustes" }, MenuLateral.Menus.Select(g => g.DsGrupo));
            Assert.Equal("7º Ano A", MenuLateral.Menus[0][0].DsMenu.Split('\n')[0]);
            Assert.Equal("Configurações", MenuLateral.Menus.Last().Single().DsMenu);
            // Rotina and Parecer descritivo belong to Beatriz's class only.
            Assert.DoesNotContain(MenuLateral.Menus.SelectMany(g => g), m => m.DsChave == "MENU-ROTINA");

            // ToList takes the items before any tap, so the loop walks a fixed set even if a tap
            // changes Menus.
            foreach (var item in MenuLateral.Menus.SelectMany(g => g).ToList())
            {
                telefone.Tocar(MenuLateral.ItemSelecionadoCommand, item);
                // Template 1 is expected to open the Meus cursos modal. Going back closes it, so
                // the next item starts from a bare page.
                if (item.Template == 1)
                {
                    Assert.EndsWith("modal: Meus cursos [MatriculaView]", telefone.Tela);
                    telefone.Tocar(telefone.ViewModel<MatriculaViewModel>().VoltarCommand);
                }
                else if (item.DsChave == "INTERNO-MENU-CUSTOMIZADO" && !item.SnAbrirLinkDentroApp)
                    Assert.Contains(telefone.LinksAbertos, l => l.AbsolutePath == "/pagina/menu-customizado/602");
                else
                    Assert.Equal((Paginas[item.DsChave], 0), (telefone.Pagina.GetType().Name, telefone.Modais.Count));
            }
        }
    }
}
