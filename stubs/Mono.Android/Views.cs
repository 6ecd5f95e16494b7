// Stands in for Android.Views, Android.Widget, Android.Graphics, Android.Text(.Util), Android.Util of Mono.Android:
// plain native views that keep what is set on them, so the phone can read them.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public List<View> Children { get; } = new List<View>();
        public void AddView(View child) => Children.Add(child);
        public void RemoveView(View child) => Children.Remove(child);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class Window : Java.Lang.Object
    {
        public Android.Graphics.Color StatusBarColor { get; private set; }
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
        public Android.Text.TextUtils.TruncateAt? Ellipsize { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public Android.Graphics.Typeface Typeface { get; set; }
        public Android.Graphics.Color TextColor { get; private set; }
        public Android.Graphics.Color LinkTextColor { get; private set; }
        public float TextSize { get; private set; }
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetTextColor(Android.Graphics.Color color) => TextColor = color;
        public void SetLinkTextColor(Android.Graphics.Color color) => LinkTextColor = color;
        /// <summary>
        /// The unit is ignored and the size is kept as given, while Android converts it to pixels,
        /// which its TextSize then returns.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = size;
        /// <summary>
        /// The style is ignored, while Android applies it and fakes bold or italic when the
        /// typeface lacks them.
        /// </summary>
        public void SetTypeface(Android.Graphics.Typeface typeface, Android.Graphics.TypefaceStyle style) => Typeface = typeface;
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        public string Text { get; private set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text };
        /// <summary>
        /// Show writes the text to the console instead of putting a toast on the screen.
        /// </summary>
        public void Show() => Console.WriteLine("Toast: " + Text);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public static Color Blue => new Color(0, 0, 255);
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        public string Asset { get; private set; }
        // Reads the font from the app's assets; a missing asset fails as on Android.
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            if (!File.Exists(Path.Combine(Android.Content.Res.AssetManager.Folder, path))) throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface { Asset = path };
        }
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
}
