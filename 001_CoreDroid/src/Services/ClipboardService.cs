/*
 * Puts a plain-text string on the system clipboard under the label "clipboard_talvaren", replacing
 * the current clip.
 */
using Android.Content;
using Core.Interfaces;
using Xamarin.Forms;

namespace Core.Droid.Services
{
    public class ClipboardService : IClipboard
    {
        public void Copiar(string texto)
        {
            var clipboardManager = (ClipboardManager)Android.App.Application.Context.GetSystemService(Context.ClipboardService);

            var clip = ClipData.NewPlainText("clipboard_talvaren", texto);
            clipboardManager.PrimaryClip = clip;
        }
    }
}
