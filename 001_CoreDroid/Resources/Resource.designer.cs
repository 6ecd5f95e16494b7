// The ids aapt generates from Resources/ on an Android build; here only the one the code names.
namespace Core.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            // Resources/drawable/notification_icon.png
            public const int notification_icon = 0x7f020001;
        }
    }
}
