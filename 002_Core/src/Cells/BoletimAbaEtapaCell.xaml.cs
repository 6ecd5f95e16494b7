using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimAbaEtapaCell : ViewCell
    {
        public BoletimAbaEtapaCell()
        {
            // A DisciplinaBoletimDTO of one stage tab: subject, class (when outside the
            // enrolment's class), the grade/average and situation once released (the *Disciplina
            // fields, the grade with the school's decimals), unread count.
            InitializeComponent();
        }
    }
}
