/*
 * Replaces the renderer for every Forms Label and switches to the bundled fontawesome.ttf asset
 * when the label shows a single character in the icon range.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using Core.Controls;
using Core.Droid.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

[assembly: ExportRenderer(typeof(Label), typeof(IconFontAwesomeRenderer))]

namespace Core.Droid.Renderers
{
    public class IconFontAwesomeRenderer : LabelRenderer
    {
        public IconFontAwesomeRenderer(IntPtr handle, JniHandleOwnership transfer)
            : base(Android.App.Application.Context)
        {
        }

        public IconFontAwesomeRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var label = Control;

                var text = label.Text;

                if (string.IsNullOrEmpty(text) || text.Length > 1 || text[0] < 0xF000)
                {
                    return;
                }

                label.Typeface = Typeface.CreateFromAsset(Context.Assets, "fontawesome.ttf");
            }
        }
    }
}
