using System.Linq;
using Core.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class PermissaoTests
    {
        [Fact]
        public void PedidoDeArmazenamentoPerguntaAoUsuarioEFecha()
        {
            // Signed in as marina (profile Lucas), "Baixar boleto" of a fee with no storage permission.
            var telefone = Aplicativo.Logado();
            var menu = (MenuViewModel)((MasterDetailPage)Application.Current.MainPage).Master.BindingContext;
            telefone.Tocar(menu.ItemSelecionadoCommand, menu.Menus.SelectMany(g => g).Single(m => m.DsChave == "MENU-MENSALIDADE"));
            var lista = telefone.ViewModel<MensalidadeViewModel>();
            telefone.Tocar(lista.SelecionaItemCommand, lista.Mensalidades.SelectMany(g => g).Single(m => m.CdMensalidade == 1303));
            var detalhe = telefone.ViewModel<MensalidadeDetalheViewModel>();
            Android.Content.PM.PackageManager.Openable.Add("application/pdf");

            // "Agora não": nothing asked, the prompt closes.
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            Assert.EndsWith("modal:  [SolicitarStorageView]", telefone.Tela);
            telefone.Tocar(telefone.ViewModel<SolicitarStorageViewModel>().SalvarCommand, "false");
            Assert.Equal(PermissionStatus.Denied, DeviceState.Permission[typeof(Permissions.StorageWrite)]);

            // "Ativar permissão": the phone's user is asked and grants it; the prompt closes and the next tap downloads.
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            telefone.Tocar(telefone.ViewModel<SolicitarStorageViewModel>().SalvarCommand, "true");
            Assert.Equal(PermissionStatus.Granted, DeviceState.Permission[typeof(Permissions.StorageWrite)]);
            Assert.Empty(telefone.Modais);
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            Assert.Equal("Visualizar boleto", detalhe.DsTextoBotaoBaixarVisualizar);
        }
    }
}
