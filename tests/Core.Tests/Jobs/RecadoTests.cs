/*
 * Drives the messages feature: the conversation list, reading a conversation, replying, and
 * downloading attachments. Results are checked on the phone and on the server. MensagensNoServidor
 * gives the server's view by posting a sync request directly and flattening every chat's messages.
 * Read receipts may reach the server after the screen updates, so Ate polls that view for a while.
 * AbrirConversa goes through the side menu each time, so it can be called again after other
 * navigation to get a fresh detail view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using Android.Content.PM;
using Core.Enums;
using Core.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    /// <summary>J16 Recados, J17 Responder recado, J18 Anexo de recado.</summary>
    public class RecadoTests
    {
        /// <summary>
        /// Display names of the three conversations as the list shows them; the tests pick
        /// conversations by these.
        /// </summary>
        const string Secretaria = "Secretaria - Ana Souza", Coordenacao = "Coordenação - Paulo Mendes", Professora = "Professora - Carla Dias";

        static RecadoDetalheViewModel AbrirConversa(Telefone telefone, string pessoa)
        {
            telefone.AbrirMenu("MENU-RECADO");
            var lista = telefone.ViewModel<RecadoViewModel>();
            // Single requires exactly one conversation with that display name.
            telefone.Tocar(lista.SelecionaItemCommand, lista.Recados.Single(r => r.DsPessoa == pessoa));
            return telefone.ViewModel<RecadoDetalheViewModel>();
        }

        /// <summary>The messages the server holds for marina's family, as its sync answers them.</summary>
        static List<JsonNode> MensagensNoServidor()
        {
            using (var http = new HttpClient())
            {
                // Each call makes a fresh request, so server counts taken before and after an
                // action can be compared.
                var resposta = http.PostAsync(Servidor.Url + "/mobile/v3.0/sincronizacao?ds_filtro=1001|1001:1002:1003", new StringContent("{}")).Result;
                return JsonNode.Parse(resposta.Content.ReadAsStringAsync().Result)["resultado"]["recado_chats"].AsArray()
                    .SelectMany(c => c["recado_mensagens"].AsArray()).ToList();
            }
        }

        static bool Ate(Func<bool> condicao)
        {
            // Checks up to 50 times with 200 ms pauses, about ten seconds, then returns the
            // condition's final value so a late success still passes.
            for (var i = 0; i < 50 && !condicao(); i++) Thread.Sleep(200);
            return condicao();
        }

        [Fact]
        public void RecadosDoResponsavelEDaPessoaAbremAgrupadosPorDataEMarcadosComoLidos()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-RECADO");

            Assert.Equal("page: Recados [RecadoView]", telefone.Tela);
            var lista = telefone.ViewModel<RecadoViewModel>();
            Assert.Equal(new[] { Coordenacao, Professora, Secretaria }, lista.Recados.Select(r => r.DsPessoa).OrderBy(p => p));
            // Conversations are expected newest first by date.
            Assert.Equal(lista.Recados.OrderByDescending(r => r.DtRecado), lista.Recados);
            var conversa = lista.Recados.Single(r => r.DsPessoa == Professora);
            Assert.False(conversa.SnLido);

            telefone.Tocar(lista.SelecionaItemCommand, conversa);

            Assert.Equal($"page: {Professora} [RecadoDetalheView]", telefone.Tela);
            var detalhe = telefone.ViewModel<RecadoDetalheViewModel>();
            // Each date group here holds exactly one message, and the two are 1631 and 1632 in
            // that order.
            Assert.Equal(new[] { 1631, 1632 }, detalhe.Recados.Select(g => g.Single().CdRecadoRobo.Value));
            Assert.All(detalhe.Recados.SelectMany(g => g), m => Assert.True(m.SnLido));
            Assert.True(conversa.SnLido);
            // Only the two messages opened here are checked on the server, polled because the
            // receipts may arrive later.
            Assert.True(Ate(() => MensagensNoServidor().Where(m => (int)m["cd_recado_robo"] == 1631 || (int)m["cd_recado_robo"] == 1632).All(m => m["dt_lido"] != null)));
            // The conversation answers to Lucas, not to his guardian.
            Assert.False(detalhe.SnResponderMensagem);
            Assert.Equal("Somente o destinatário pode responder esta mensagem.", detalhe.DsMensagemBloqueioResposta);

            // In a conversation of the guardian, the messages addressed to the guardian are the ones read.
            detalhe = AbrirConversa(telefone, Secretaria);
            // Only messages with NrTipo 2 are checked as read here; other types in the
            // conversation are not asserted.
            Assert.All(detalhe.Recados.SelectMany(g => g).Where(m => m.NrTipo == 2), m => Assert.True(m.SnLido));
            Assert.True(Ate(() => MensagensNoServidor().Single(m => (int)m["cd_recado_robo"] == 1602)["dt_lido"] != null));
        }

        [Fact]
        public void RecadoQueNaoExisteMaisMostraAvisoEVolta()
        {
            var telefone = Aplicativo.Logado();
            var timeline = telefone.ViewModel<TimelineViewModel>();
            // Loads more timeline pages, at most five times, until the item for message 1633
            // appears; Single then fails if it never did.
            for (var i = 0; i < 5 && !timeline.Itens.Any(t => t.CdChaveInformacao == 1633); i++)
                telefone.Tocar(timeline.CarregarMaisCommand);

            telefone.Tocar(timeline.SelecionaItemCommand, timeline.Itens.Single(t => t.CdChaveInformacao == 1633));
            // The dialog shows up after the tap returns, so the test waits for it.
            telefone.AguardarAte(() => telefone.Dialogo != null);

            Assert.Equal("Ops, algo está errado: Não encontramos o recado selecionado. Talvez ele tenha sido removido e não é mais possível visualizá-lo. [Ok, entendi]", telefone.Dialogo.ToString());
            telefone.Responder("Ok, entendi");
            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
        }

        [Fact]
        public void RespostaEnviadaApareceComoEnviadaEVoltaNaSincronizacaoSemDuplicar()
        {
            var telefone = Aplicativo.Logado();
            var detalhe = AbrirConversa(telefone, Secretaria);
            Assert.True(detalhe.SnResponderMensagem);
            var mensagens = detalhe.Recados.Sum(g => g.Count);
            var noServidor = MensagensNoServidor().Count;

            // Blank text sends nothing: no message is added on the phone or on the server.
            telefone.NoPrincipal(() => detalhe.MeMensagem = "   ");
            telefone.Tocar(detalhe.EnviarCommand);
            Assert.Equal(mensagens, detalhe.Recados.Sum(g => g.Count));
            Assert.Equal(noServidor, MensagensNoServidor().Count);

            // Sending offline shows the error dialog and leaves the server count unchanged.
            telefone.Rede = Xamarin.Essentials.NetworkAccess.None;
            telefone.NoPrincipal(() => detalhe.MeMensagem = "Sem rede");
            telefone.Tocar(detalhe.EnviarCommand);
            telefone.Rede = Xamarin.Essentials.NetworkAccess.Internet;
            Assert.Equal("Ops, algo está errado: Não foi possível enviar o recado. Aguarde alguns instantes e tente novamente. [Ok, entendi]", telefone.Dialogo?.ToString());
            telefone.Responder("Ok, entendi");
            Assert.Equal(noServidor, MensagensNoServidor().Count);

            // A random six-character suffix makes the text unique on the server, so messages from
            // other runs cannot match the lookup.
            var texto = "Autorização assinada, devolvo amanhã. " + Guid.NewGuid().ToString("N").Substring(0, 6);
            telefone.NoPrincipal(() => detalhe.MeMensagem = texto);
            telefone.Tocar(detalhe.EnviarCommand);

            Assert.Null(telefone.Dialogo);
            Assert.Equal("", detalhe.MeMensagem);
            var enviada = detalhe.Recados.Last().Last();
            // The new message is the last one of the last group, with status 2 right after
            // sending.
            Assert.Equal((texto, 2), (enviada.MeRecado, enviada.NrStatus));
            var postada = Assert.Single(MensagensNoServidor(), m => (string)m["me_recado"] == texto);
            // The server keeps the phone's local message code as cd_recado_origem, with sender
            // 1001 and recipient 2001.
            Assert.Equal((enviada.CdRecado, 1001, 2001), ((string)postada["cd_recado_origem"], (int)postada["cd_pessoa_origem"], (int)postada["cd_pessoa_destino"]));

            telefone.AbrirMenu("MENU-LINHA-DO-TEMPO");
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);
            detalhe = AbrirConversa(telefone, Secretaria);

            // After a full sync the message appears only once, with the same local code, so the
            // server copy merges with the local one instead of adding a second.
            var sincronizada = Assert.Single(detalhe.Recados.SelectMany(g => g), m => m.MeRecado == texto);
            Assert.Equal((enviada.CdRecado, 2), (sincronizada.CdRecado, sincronizada.NrStatus));
        }

        [Fact]
        public void SemPermissaoParaResponderMostraAMensagem()
        {
            var detalhe = AbrirConversa(Aplicativo.Logado(), Coordenacao);

            Assert.False(detalhe.SnResponderMensagem);
            Assert.Equal("Você não tem permissão para responder esta mensagem.", detalhe.DsMensagemBloqueioResposta);
        }

        [Fact]
        public void AnexoPedeArmazenamentoBaixaComProgressoEAbre()
        {
            var telefone = Aplicativo.Logado();
            // Openable is a static set on the simulated device, and the lock guards the add.
            lock (PackageManager.Openable) PackageManager.Openable.Add("application/pdf");
            var detalhe = AbrirConversa(telefone, Secretaria);
            var anexo = detalhe.Recados.SelectMany(g => g).Single(m => m.CdRecadoRobo == 1602);

            // The first tap only asks for storage permission; the download starts on the second
            // tap.
            telefone.Tocar(detalhe.SelecionarAnexoCommand, anexo);
            Assert.EndsWith("[SolicitarStorageView]", telefone.Tela);
            telefone.Tocar(telefone.ViewModel<SolicitarStorageViewModel>().SalvarCommand, "True");
            Assert.Equal(PermissionStatus.Granted, DeviceState.Permission[typeof(Permissions.StorageWrite)]);
            Assert.Equal(SituacaoDownloadEnum.NaoBaixado, anexo.DownloadAnexo.SituacaoDownload);

            var progresso = new List<double>();
            // Progress values are collected under a lock because the handler may run off the
            // test's thread; the last one is expected to be 1, a fraction rather than a
            // percentage.
            anexo.DownloadAnexo.PropertyChanged += (s, e) => { if (e.PropertyName == "VlProgresso") lock (progresso) progresso.Add(anexo.DownloadAnexo.VlProgresso); };
            telefone.Tocar(detalhe.SelecionarAnexoCommand, anexo);
            Assert.True(telefone.AguardarAte(() => anexo.DownloadAnexo.SituacaoDownload == SituacaoDownloadEnum.Baixado));

            // The download record is matched by the id the attachment keeps as a string.
            var download = telefone.Downloads.Single(d => d.Id.ToString() == anexo.DownloadAnexo.IdDownload);
            Assert.Equal(Servidor.Url + "/anexo-recado/1602", download.Request.Uri.ToString());
            Assert.True(File.Exists(download.LocalPath));
            Assert.Equal(1, progresso.Last());

            telefone.Tocar(detalhe.SelecionarAnexoCommand, anexo);
            var aberto = Assert.Single(telefone.IntentsIniciados);
            Assert.Equal(("android.intent.action.VIEW", "application/pdf"), (aberto.Action, aberto.Type));
        }

        [Fact]
        public void AnexoSemConexaoCanceladoEApagadoDoAparelho()
        {
            var telefone = Aplicativo.Logado();
            telefone.Permissao<Permissions.StorageWrite>(PermissionStatus.Granted);
            var detalhe = AbrirConversa(telefone, Secretaria);
            var anexo = detalhe.Recados.SelectMany(g => g).Single(m => m.CdRecadoRobo == 1602);
            var tocar = detalhe.SelecionarAnexoCommand;

            // Offline, the tap shows the no-connection dialog without starting a download.
            telefone.Rede = NetworkAccess.None;
            telefone.Tocar(tocar, anexo);
            Assert.Equal("Ops, algo está errado: Parece que você não está conectado à internet. Verifique sua conexão e tente novamente. [Ok, entendi]", telefone.Dialogo?.ToString());
            telefone.Responder("Ok, entendi");
            telefone.Rede = NetworkAccess.Internet;

            // A second tap while it downloads cancels it.
            Aplicativo.ComDownloadsParados(() => telefone.NoPrincipal(() => { tocar.Execute(anexo); tocar.Execute(anexo); }));
            Assert.Equal(SituacaoDownloadEnum.NaoBaixado, anexo.DownloadAnexo.SituacaoDownload);
            // Cancelling removes the download record as well as resetting the state.
            Assert.DoesNotContain(telefone.Downloads, d => d.Id.ToString() == anexo.DownloadAnexo.IdDownload);

            telefone.Tocar(tocar, anexo);
            Assert.True(telefone.AguardarAte(() => anexo.DownloadAnexo.SituacaoDownload == SituacaoDownloadEnum.Baixado));
            // Deleting the file leaves the attachment marked as downloaded with no file behind it.
            File.Delete(telefone.Downloads.Single(d => d.Id.ToString() == anexo.DownloadAnexo.IdDownload).LocalPath);

            telefone.Tocar(tocar, anexo);
            Assert.Equal("Ops, algo está errado: O arquivo solicitado não foi encontrado. Baixe-o novamente para realizar a operação. [Ok, entendi]", telefone.Dialogo?.ToString());
            // That case reports the missing file, resets the state to not downloaded, and opens
            // nothing.
            Assert.Equal(SituacaoDownloadEnum.NaoBaixado, anexo.DownloadAnexo.SituacaoDownload);
            Assert.Empty(telefone.IntentsIniciados);
        }

        // The server is unavailable when the phone fetches the attachment.
        class ServidorIndisponivel : HttpMessageHandler
        {
            /// <summary>
            /// Answers every request with 503 without touching the network.
            /// </summary>
            protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage requisicao, CancellationToken token)
                => System.Threading.Tasks.Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.ServiceUnavailable));
        }

        [Fact]
        public void AnexoQueFalhaAoBaixarDeixaDeBaixar()
        {
            var telefone = Aplicativo.Logado();
            telefone.Permissao<Permissions.StorageWrite>(PermissionStatus.Granted);
            var detalhe = AbrirConversa(telefone, Secretaria);
            var anexo = detalhe.Recados.SelectMany(g => g).Single(m => m.CdRecadoRobo == 1602);

            // DownloadManager.Http is static, so the original client is restored in finally even
            // if the tap throws.
            var http = Android.App.DownloadManager.Http;
            Android.App.DownloadManager.Http = new HttpClient(new ServidorIndisponivel());
            try { telefone.Tocar(detalhe.SelecionarAnexoCommand, anexo); }
            finally { Android.App.DownloadManager.Http = http; }

            // The wait ends on any state other than downloading, since a failed download does not
            // end as downloaded.
            Assert.True(telefone.AguardarAte(() => anexo.DownloadAnexo.SituacaoDownload != SituacaoDownloadEnum.Baixando));
            // The failed download left no file, so tapping again reports the missing-file message.
            telefone.Tocar(detalhe.SelecionarAnexoCommand, anexo);
            Assert.Equal("Ops, algo está errado: O arquivo solicitado não foi encontrado. Baixe-o novamente para realizar a operação. [Ok, entendi]", telefone.Dialogo?.ToString());
        }
    }
}
