/*
 * Code-behind for a Xamarin.Forms page whose layout is loaded from its XAML; it holds one integer,
 * NrEtapa, that notifies bindings when it changes.
 */
using Core.Cells;
using Core.Controls;
using Core.Converters;
using Core.Fonts;
using Core.TemplateSelectors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class BoletimAndroidView : ContentPage
    {
        int nrEtapa;
        public int NrEtapa
        {
            get { return nrEtapa; }
            set
            {
                // Returning early on an equal value means no change event is raised and bindings
                // are not refreshed.
                if (nrEtapa == value)
                    return;
                nrEtapa = value;
                OnPropertyChanged(nameof(NrEtapa));
            }
        }

        public BoletimAndroidView()
        {
            InitializeComponent();
        }
    }
}
