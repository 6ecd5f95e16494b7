/*
 * Limits an Android label to two lines and ends overflowing text with an ellipsis. The group name
 * declared here applies to the whole assembly, so this effect resolves as
 * Core.Effects.Label2LinhasEffect.
 */
using Core.Droid.Effects;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("Core.Effects")]
[assembly: ExportEffect(typeof(Label2LinhasEffect), "Label2LinhasEffect")]

namespace Core.Droid.Effects
{
    public class Label2LinhasEffect : PlatformEffect
    {
        Android.Widget.TextView _control;

        protected override void OnAttached()
        {
            try
            {
                _control = Control as Android.Widget.TextView;
                _control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                _control.SetMaxLines(2);
            }
            catch (Exception ex)
            {
                // If Control is not a TextView, the cast leaves null and the next line throws;
                // that failure is tracked in analytics rather than crashing the page.
                Plugins.AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Nothing is undone on detach, so the line limit and ellipsis stay on the view.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }
}
