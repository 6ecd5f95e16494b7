// Stands in for Android.Provider.Settings.Secure and Android.Content.ContentResolver of Mono.Android: the phone's
// secure settings, of which the app reads its Android id.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object { }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // The phone's values (it sets its own Android id: 16 hex digits).
            public static readonly Dictionary<string, string> Values = new Dictionary<string, string> { [AndroidId] = Guid.NewGuid().ToString("N").Substring(0, 16) };

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                lock (Values) return Values.TryGetValue(name, out var valor) ? valor : null;
            }
        }
    }
}
