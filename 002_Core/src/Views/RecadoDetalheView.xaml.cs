/*
 * Scrolls the page's grouped message list to a chosen message the first time the page appears, and
 * back to the newest message when the user taps. The view model is read from BindingContext on
 * first appearance. GetRecadoSelecionado picks the target: the message whose CdRecadoRobo equals
 * GetCdRecadoRobo(), or the last message of the last group when there is no such code.
 */
using Core.Controls;
using Core.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Core.Models;

namespace Core.Views
{
    public partial class RecadoDetalheView : ContentPage
    {
        /// <summary>
        /// Once set, later OnAppearing calls leave the scroll position alone.
        /// </summary>
        bool _fezScrollInicio;
        RecadoDetalheViewModel _vm;

        public RecadoDetalheView()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_fezScrollInicio == false)
            {
                _vm = this.BindingContext as RecadoDetalheViewModel;

                var recadoSelecionado = this.GetRecadoSelecionado();
                var scrollPosition = ScrollToPosition.End;

                if (recadoSelecionado != null)
                {
                    // A matched message is aligned to the top; the default last message is aligned
                    // to the bottom.
                    if (_vm.GetCdRecadoRobo() != null)
                        scrollPosition = ScrollToPosition.Start;

                    await Task.Delay(500);
                    this.lvlDados.ScrollTo(recadoSelecionado, scrollPosition: scrollPosition, animated: false);
                }

                // Set even when no message was found, so the initial scroll is never retried.
                _fezScrollInicio = true;
            }
        }

        RecadoMensagemModel GetRecadoSelecionado()
        {
            if (_vm == null)
                return null;

            if (_vm.Recados == null)
                return null;

            // Returns null when there are no groups or the last group is empty.
            if (_vm.GetCdRecadoRobo() == null)
                return (_vm.Recados.LastOrDefault())?.LastOrDefault();

            RecadoMensagemModel retorno = null;

            // The first match in group order wins; the two breaks end both loops.
            foreach (var grupo in _vm.Recados)
            {
                foreach (var recado in grupo)
                {
                    if (recado.CdRecadoRobo != null)
                    {
                        if (recado.CdRecadoRobo.Value == _vm.GetCdRecadoRobo().Value)
                        {
                            retorno = recado;
                            break;
                        }
                    }
                }

                if (retorno != null)
                    break;
            }

            return retorno;
        }

        void OnEnviarTapped(object sender, EventArgs e)
        {
            var fonte = this.lvlDados.ItemsSource.Cast<GrupoRecadoModel>();
            var grupo = fonte.LastOrDefault();
            var recado = grupo?.LastOrDefault();

            // An empty list leaves nothing to scroll to.
            if (recado == null)
                return;

            this.lvlDados.ScrollTo(recado, scrollPosition: ScrollToPosition.End, animated: true);
        }
    }
}
