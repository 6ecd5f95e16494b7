/*
 * Lists news items and opens the one the user taps. Init and Reload both call CarregarDados, which
 * clears the collection and refills it in place. The visitor path loads without a client or
 * person, and a logged-in profile loads for its own client and person. SelecionaItem passes the
 * item code, and the person code when there is one, to NoticiaDetalheViewModel through that
 * class's key constants.
 */
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class NoticiaViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly INoticiaRepository _noticia;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IClienteRepository _cliente;

        private ObservableCollection<NoticiaModel> _noticias;
        public ObservableCollection<NoticiaModel> Noticias { get { return _noticias; } set { if (Equals(_noticias, value)) { return; } _noticias = value; OnPropertyChanged(nameof(Noticias)); } }

        private Command _selecionaItemCommand;
        public Command SelecionaItemCommand { get { return _selecionaItemCommand; } private set { if (Equals(_selecionaItemCommand, value)) { return; } _selecionaItemCommand = value; OnPropertyChanged(nameof(SelecionaItemCommand)); } }

        public NoticiaViewModel(
            INavigationRepository navigation,
            INoticiaRepository noticia,
            IConfiguracaoRepository configuracao,
            IClienteRepository cliente)
        {
            _navigation = navigation;
            _noticia = noticia;
            _configuracao = configuracao;
            _cliente = cliente;

            // Created once here. CarregarDados only clears and refills it, so bindings keep the
            // same instance.
            Noticias = new ObservableCollection<NoticiaModel>();

            SelecionaItemCommand = new Command<NoticiaModel>(async (noticiaModel) => await SelecionaItem(noticiaModel));
        }

        public override void Init()
        {
            CarregarDados();
        }

        public override void Reload()
        {
            CarregarDados();
        }

        public void CarregarDados()
        {
            var model = _configuracao.Carregar();

            // A null configuration leaves the current list as it is.
            if (model == null)
            {
                return;
            }

            // The list is cleared before loading, so a null result leaves it empty.
            if (Noticias.Count > 0)
            {
                Noticias.Clear();
            }

            IList<NoticiaModel> list = null;
            if (model.ObjPerfilSelecionado == null)
            {
                list = _noticia.CarregarDados();
            }
            else
            {
                // Loads the items for the selected person and that person's client.
                list = _noticia.CarregarDados(model.ObjPerfilSelecionado.ObjPessoa.ObjCliente, model.ObjPerfilSelecionado.ObjPessoa);
            }

            if (list == null)
            {
                return;
            }

            foreach (var noticia in list)
            {
                Noticias.Add(noticia);
            }
        }

        private async Task SelecionaItem(NoticiaModel noticiaModel)
        {
            var parameters = new Dictionary<string, string>();
            // The key constants are shared with NoticiaDetalheViewModel, so they match what its
            // Init reads.
            parameters.Add(NoticiaDetalheViewModel.CD_NOTICIA, noticiaModel.CdNoticia.ToString());

            // The person code is added only when the item has a person. Without it, the detail
            // page loads with a null person and does not mark the item as read.
            if (noticiaModel.ObjPessoa != null)
            {
                parameters.Add(NoticiaDetalheViewModel.CD_PESSOA, noticiaModel.ObjPessoa.CdPessoa.ToString());
            }

            // The pushed page uses the item's title as its own.
            await _navigation.PushAsync<NoticiaDetalheViewModel>(noticiaModel.DsTitulo, parameters);
        }
    }
}
