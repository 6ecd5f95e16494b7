/*
 * Tests supporting material: the list by subject, the text filter, the detail page, downloading
 * files and opening them or the material's link. Material goes straight to the detail of the only
 * material, and Baixar taps download on a named file and waits until it is marked downloaded. The
 * error paths cover no network, no app for the file type, a downloaded file deleted from disk, and
 * a download cancelled while paused. The last two tests cover an incomplete link and a push that
 * opens the list without the class.
 */
using System;
using System.IO;
using System.Linq;
using Core.DTOs;
using Core.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class MaterialApoioTests
    {
        /// <summary>Signed in, on the detail of the Matemática material, its files listed.</summary>
        static MaterialApoioDetalheViewModel Material(Telefone telefone)
        {
            telefone.AbrirMenu("MENU-MATERIAL-APOIO");
            var disciplinas = telefone.ViewModel<MaterialApoioViewModel>();
            telefone.Tocar(disciplinas.ItemSelecionadoCommand, disciplinas.Disciplinas.Single());
            var lista = telefone.ViewModel<MaterialApoioListaViewModel>();
            telefone.Tocar(lista.ItemSelecionadoCommand, lista.Materiais.Single());
            return telefone.ViewModel<MaterialApoioDetalheViewModel>();
        }

        static MaterialApoioArquivoDTO Baixar(Telefone telefone, MaterialApoioDetalheViewModel detalhe, string nome)
        {
            var arquivo = detalhe.Arquivos.Single(a => a.DsNomeArquivo == nome);
            telefone.Tocar(detalhe.BaixarConteudoCommand, arquivo);
            // The download ends in the background, so this waits for the downloaded flag and fails
            // on timeout.
            Assert.True(telefone.AguardarAte(() => arquivo.SnBaixado));
            return arquivo;
        }

        [Fact]
        public void ListaFiltraBaixaEAbreOArquivoEOLinkDoMaterial()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-MATERIAL-APOIO");
            var disciplinas = telefone.ViewModel<MaterialApoioViewModel>();
            // Each subject shows its name and a count of its materials.
            Assert.Equal("Matemática 1 material", string.Join(" | ", disciplinas.Disciplinas.Select(d => $"{d.DsDisciplina} {d.DsQuantidadeMateriais}")));

            telefone.Tocar(disciplinas.ItemSelecionadoCommand, disciplinas.Disciplinas[0]);
            var lista = telefone.ViewModel<MaterialApoioListaViewModel>();
            // An upper-case term still finds one material, so matching ignores case; an empty
            // filter brings the full list back.
            foreach (var (filtro, achados) in new[] { ("química", 0), ("REVISAR", 1), ("", 1) })
            {
                telefone.NoPrincipal(() => lista.Filtro = filtro);
                telefone.Tocar(lista.FiltrarCommand);
                Assert.Equal(achados, lista.Materiais.Count);
            }

            telefone.Tocar(lista.ItemSelecionadoCommand, lista.Materiais[0]);
            Assert.Equal("page: Lista de exercícios - Frações [MaterialApoioDetalheView]", telefone.Tela);
            var detalhe = telefone.ViewModel<MaterialApoioDetalheViewModel>();
            Assert.Equal(new[] { "gabarito.txt", "lista-fracoes.pdf" }, detalhe.Arquivos.Select(a => a.DsNomeArquivo));

            // The first tap asks for the storage permission; the user allows it and taps again.
            var pdf = detalhe.Arquivos[1];
            // With no storage permission yet, the first tap opens the request instead of
            // downloading.
            telefone.Tocar(detalhe.BaixarConteudoCommand, pdf);
            Assert.Contains("modal:  [SolicitarStorageView]", telefone.Tela);
            telefone.Tocar(telefone.ViewModel<SolicitarStorageViewModel>().SalvarCommand, "true");
            pdf = Baixar(telefone, detalhe, "lista-fracoes.pdf");
            var download = telefone.Downloads.Single();
            // The phone recorded one download, whose address is built from the file's code on the
            // test server.
            Assert.Equal($"{Servidor.Url}/material-arquivo/2111", download.Request.Uri.ToString());
            // Progress reaches 1 when the download completes.
            Assert.Equal(1, pdf.VlProgresso);
            Assert.True(File.Exists(download.LocalPath));

            // Registers PDF as openable so opening the file resolves to an app.
            Android.Content.PM.PackageManager.Openable.Add("application/pdf");
            telefone.Tocar(detalhe.AbrirDownloadCommand, pdf);
            // The started intent points at the downloaded file's local path.
            Assert.EndsWith("lista-fracoes.pdf", telefone.IntentsIniciados.Single().Data.Path);

            telefone.Tocar(detalhe.AbrirLinkMaterialCommand);
            Assert.Equal($"{Servidor.Url}/pagina/material/2101", telefone.LinksAbertos.Single().ToString());
        }

        [Fact]
        public void SemConexaoSemAplicativoArquivoApagadoEDownloadCancelado()
        {
            var telefone = Aplicativo.Logado();
            // Storage permission is granted up front, so download taps go straight to the
            // download.
            telefone.Permissao<Permissions.StorageWrite>(PermissionStatus.Granted);
            var detalhe = Material(telefone);
            var txt = detalhe.Arquivos.Single(a => a.DsNomeArquivo == "gabarito.txt");

            telefone.Rede = NetworkAccess.None;
            // Offline, the tap shows the connection error and queues no download.
            telefone.Tocar(detalhe.BaixarConteudoCommand, txt);
            Assert.Equal("Ops, algo está errado: Parece que você não está conectado à internet. Verifique sua conexão e tente novamente. [Ok, entendi]", telefone.Dialogo.ToString());
            telefone.Responder("Ok, entendi");
            Assert.Empty(telefone.Downloads);
            telefone.Rede = NetworkAccess.Internet;

            // No app on the phone opens text files.
            Baixar(telefone, detalhe, "gabarito.txt");
            // No openable type was registered for text files, so opening fails with a dialog.
            telefone.Tocar(detalhe.AbrirDownloadCommand, txt);
            Assert.Equal("Ops, algo está errado: Não foi encontrado um aplicativo para abrir o arquivo. [Ok, entendi]", telefone.Dialogo.ToString());
            telefone.Responder("Ok, entendi");

            // Deleting the local file makes the next open report it missing and clears the
            // downloaded flag.
            File.Delete(telefone.Downloads.Single().LocalPath);
            telefone.Tocar(detalhe.AbrirDownloadCommand, txt);
            Assert.Equal("Ops, algo está errado: O arquivo solicitado não foi encontrado. Baixe-o novamente para realizar a operação. [Ok, entendi]", telefone.Dialogo.ToString());
            telefone.Responder("Ok, entendi");
            Assert.False(txt.SnBaixado);

            // Cancelled while it downloads: the phone drops it and nothing is left.
            var pdf = detalhe.Arquivos.Single(a => a.DsNomeArquivo == "lista-fracoes.pdf");
            // Downloads are held so the cancel arrives while the file is still downloading; both
            // commands run on the main thread in order.
            Aplicativo.ComDownloadsParados(() => telefone.NoPrincipal(() =>
            {
                detalhe.BaixarConteudoCommand.Execute(pdf);
                detalhe.CancelarDownloadCommand.Execute(pdf);
            }));
            // After cancelling the file is neither downloading nor downloaded, no PDF is kept, and
            // nothing was opened.
            Assert.False(pdf.SnBaixando || pdf.SnBaixado);
            Assert.DoesNotContain(telefone.Downloads, d => d.LocalPath.EndsWith("lista-fracoes.pdf"));
            Assert.Empty(telefone.IntentsIniciados);
        }

        [Fact]
        public void MaterialSemDescricaoEComLinkIncompleto()
        {
            // Rafael's material has no description and its link lacks the scheme.
            var telefone = Aplicativo.Logado("rafael", "rafael2024");
            telefone.AbrirMenu("MENU-MATERIAL-APOIO");
            var disciplinas = telefone.ViewModel<MaterialApoioViewModel>();
            telefone.Tocar(disciplinas.ItemSelecionadoCommand, disciplinas.Disciplinas.Single());
            var lista = telefone.ViewModel<MaterialApoioListaViewModel>();
            telefone.NoPrincipal(() => lista.Filtro = "química");
            telefone.Tocar(lista.FiltrarCommand);
            // A term found in no title or description leaves the list empty.
            Assert.Empty(lista.Materiais);

            telefone.NoPrincipal(() => lista.Filtro = "");
            telefone.Tocar(lista.FiltrarCommand);
            telefone.Tocar(lista.ItemSelecionadoCommand, lista.Materiais.Single());
            // A link without a scheme opens nothing and the detail page stays.
            telefone.Tocar(telefone.ViewModel<MaterialApoioDetalheViewModel>().AbrirLinkMaterialCommand);
            Assert.Equal("page: Roteiro do experimento [MaterialApoioDetalheView]", telefone.Tela);
            Assert.Empty(telefone.LinksAbertos);
        }

        [Fact]
        public void NotificacaoDaListaSemATurmaFiltraSemErro()
        {
            var telefone = Aplicativo.Logado();
            // The push carries a subject and an enrolment but no class.
            telefone.EntregarPush(new System.Collections.Generic.Dictionary<string, string> { ["cd_pessoa"] = "1002", ["tela"] = "MATERIAL_APOIO_LISTA", ["titulo_tela"] = "Matemática", ["cd_disciplina"] = "41", ["cd_matricula"] = "301" }, "Material", "Novo material");
            telefone.TocarNotificacao();
            var lista = telefone.ViewModel<MaterialApoioListaViewModel>();

            // Filtering a list opened this way stays on the page without an error and finds no
            // material.
            telefone.NoPrincipal(() => lista.Filtro = "frações");
            telefone.Tocar(lista.FiltrarCommand);
            Assert.Equal("page: Matemática [MaterialApoioListaView]", telefone.Tela);
            Assert.Empty(lista.Materiais);
        }
    }
}
