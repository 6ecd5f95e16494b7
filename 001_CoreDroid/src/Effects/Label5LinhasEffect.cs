/*
 * Works like the two-line effect with a five-line limit, and is registered under the Core.Effects
 * group name declared in that effect's file.
 */
using Core.Droid.Effects;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(Label5LinhasEffect), "Label5LinhasEffect")]

namespace Core.Droid.Effects
{
    public class Label5LinhasEffect : PlatformEffect
    {
        Android.Widget.TextView _control;

        protected override void OnAttached()
        {
            try
            {
                _control = Control as Android.Widget.TextView;
                _control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                // With Ellipsize set to End, text past the fifth line is cut and the fifth line
                // ends in an ellipsis.
                _control.SetMaxLines(5);
            }
            catch (Exception ex)
            {
                Plugins.AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
