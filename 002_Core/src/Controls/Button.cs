namespace Core.Controls
{
    /// <summary>
    /// A plain Forms button, styled in App.xaml.
    /// </summary>
    public class Button : Xamarin.Forms.Button
    {
    }
}
