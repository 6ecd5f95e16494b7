using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// The message box of a conversation: an editor that grows with its text.
    /// </summary>
    public class ChatEntry : Editor
    {
        public ChatEntry()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
