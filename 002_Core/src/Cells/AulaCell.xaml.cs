using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AulaCell : ViewCell
    {
        public AulaCell()
        {
            // A DisciplinaAulaDTO: subject, class (when outside the enrolment's class), the
            // situation and attendance once released (the *Disciplina fields), unread count.
            InitializeComponent();
        }
    }
}
