/*
 * Backs a Xamarin.Forms page with an integer stage number that notifies bindings when it changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AulaAndroidView : ContentPage
	{
        int _nrEtapa;
        public int NrEtapa
        {
            get => _nrEtapa;
            set
            {
                // Assigning an equal value returns early, so no change notification is raised.
                if (_nrEtapa == value)
                    return;

                _nrEtapa = value;
                // Omitting the argument raises the notification under the caller's name, NrEtapa.
                OnPropertyChanged();
            }
        }

		public AulaAndroidView ()
		{
			InitializeComponent ();
		}
	}
}
