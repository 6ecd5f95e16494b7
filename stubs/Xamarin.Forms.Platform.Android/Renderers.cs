// Stands in for the renderer and effect base classes of Xamarin.Forms.Platform.Android: a renderer is made (by
// Platform) for each shown element whose type has one exported, over a stand-in native view, and attaches the
// element's platform effects to that view.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        AView IVisualElementRenderer.View => this;
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var antigo = Element;
            if (antigo != null) antigo.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(antigo, element));
            // The element's effects attach once the native view exists.
            if (antigo != null) ((IElementController)antigo).EffectControlProvider = null;
            if (element != null) ((IElementController)element).EffectControlProvider = this;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect efeito) OnRegisterEffect(efeito);
        }
        protected virtual void OnRegisterEffect(PlatformEffect effect) => effect.SetContainer(this);
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(Control);
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context) : base(context) { }
    }

    /// <summary>A TextView showing the label's text.</summary>
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new TextView(Context));
            if (e.NewElement != null) AtualizarTexto();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName || e.PropertyName == Label.FormattedTextProperty.PropertyName) AtualizarTexto();
        }

        /// <summary>
        /// Only the text is mapped, with FormattedText turned into plain text by ToString(); the
        /// Forms LabelRenderer also maps color, font and alignment, and draws formatted spans with
        /// their own styles.
        /// </summary>
        void AtualizarTexto() => Control.Text = Element.FormattedText?.ToString() ?? Element.Text;
    }

    /// <summary>A native WebView loading the element's URL source (Navigating sent first), with Navigated sent after each page it finishes.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new AWebView(Context));
                Control.SetWebViewClient(new Cliente(this));
            }
            if (e.NewElement != null) Carregar();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName) Carregar();
        }

        void Carregar()
        {
            if (!(Element?.Source is UrlWebViewSource fonte) || string.IsNullOrEmpty(fonte.Url)) return;
            var elemento = Element;
            MainLoop.Post(() =>
            {
                var controlador = (IWebViewController)elemento;
                var indo = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, fonte, fonte.Url);
                controlador.SendNavigating(indo);
                if (indo.Cancel || Control == null) return;
                Control.LoadUrl(fonte.Url);
            });
        }

        // A page finished (loaded, reloaded, back or forward): the element hears where it is now.
        class Cliente : global::Android.Webkit.WebViewClient
        {
            readonly WebViewRenderer _renderer;
            public Cliente(WebViewRenderer renderer) { _renderer = renderer; }

            public override void OnPageFinished(AWebView view, string url)
            {
                if (!(_renderer.Element is IWebViewController controlador)) return;
                controlador.CanGoBack = view.CanGoBack();
                controlador.CanGoForward = view.CanGoForward();
                // Every finished page is reported as NewPage and Success; the Forms WebViewClient
                // tells back, forward and refresh apart, and reports a failed load as Failure.
                controlador.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
            }
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            // Clamps each component to 0..1 and then rounds, so 0.5 gives 128; Forms casts 255
            // times the component to byte, which truncates the same 0.5 to 127.
            int Byte(double v) => (int)Math.Round(255 * Math.Max(0, Math.Min(1, v)));
            return new global::Android.Graphics.Color(Byte(self.R), Byte(self.G), Byte(self.B), Byte(self.A));
        }
    }
}
