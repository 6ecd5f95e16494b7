/*
 * Renders HyperLinkLabel as a native TextView that turns web addresses, email addresses, phone
 * numbers and map addresses in its text into tappable links. The native view is built once and
 * takes its color, size and app font from the shared label. After that, only Text is kept in sync
 * through the label's PropertyChanged event, which moves from the old element to the new one on
 * each element change.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core.Controls;
using Core.Droid.Renderers;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HyperLinkLabel), typeof(HyperLinkLabelRenderer))]

namespace Core.Droid.Renderers
{
    public class HyperLinkLabelRenderer : ViewRenderer
    {
        private TextView _nativeControl;
        private HyperLinkLabel _label;

        public HyperLinkLabelRenderer(IntPtr handle, JniHandleOwnership transfer)
            : base(Android.App.Application.Context)
        {
        }
        public HyperLinkLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            try
            {
                // The native view is created on the first element change only; later changes reuse
                // it.
                if (Control == null)
                {
                    AtribuirLabel();

                    CriarControleNativo();
                }

                // The handler is removed from the old element so a replaced label no longer
                // updates this view.
                if (e.OldElement != null)
                {
                    _label.PropertyChanged -= OnLabelPropertyChanged;
                }

                if (e.NewElement != null)
                {
                    AtribuirLabel();

                    _nativeControl.Text = _label.Text;

                    _label.PropertyChanged += OnLabelPropertyChanged;
                }
            }
            catch (Exception ex)
            {
                // Any failure here is tracked in analytics instead of crashing the page, including
                // an element that is not a HyperLinkLabel.
                Plugins.AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        private void AtribuirLabel()
        {
            // Throwing here ends OnElementChanged early and lands in its catch block.
            _label = Element as HyperLinkLabel;

            if (_label == null)
            {
                throw new Exception();
            }
        }

        private void CriarControleNativo()
        {
            // MatchOptions.All has Android linkify web addresses, email addresses, phone numbers
            // and map addresses.
            _nativeControl = new TextView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                AutoLinkMask = MatchOptions.All,
            };

            _nativeControl.SetLinkTextColor(Android.Graphics.Color.Blue);

            _nativeControl.SetTextColor(_label.TextColor.ToAndroid());

            _nativeControl.Text = _label.Text;

            _nativeControl.SetTextSize(ComplexUnitType.Dip, (float)_label.FontSize);

            // FontePadrao is read as an OnPlatform<string> whose Android value is an asset path,
            // optionally followed by # and a family name. Only the part before # is used, so
            // fonts/Regular.ttf#Regular loads fonts/Regular.ttf.
            var fonte = (string)(OnPlatform<string>)Xamarin.Forms.Application.Current.Resources["FontePadrao"];

            if (fonte != null)
            {
                var arrFont = fonte.Split('#');

                _nativeControl.SetTypeface(Typeface.CreateFromAsset(Context.Assets, arrFont[0]), TypefaceStyle.Normal);
            }

            SetNativeControl(_nativeControl);
        }

        private void OnLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Text is mirrored, so color, size or font changes made after creation do not
            // reach the native view.
            if (e.PropertyName == "Text")
            {
                _nativeControl.Text = _label.Text;
            }
        }
    }
}
