/*
 * Turns a hex color string into a Xamarin.Forms Color, falling back to Transparent for null or
 * unparsable input.
 */
using System;
using Core.Plugins;
using Xamarin.Forms;

namespace Core.Extensions
{
    public static class StringExtension
    {
        public static Color ToColor(this string dsCorHexadecimal)
        {
            if (dsCorHexadecimal == null)
            {
                return Color.Transparent;
            }

            try
            {
                return Color.FromHex(dsCorHexadecimal);
            }
            catch (Exception excecao)
            {
                // Parse failures are logged through analytics and swallowed instead of reaching
                // the caller.
                AnalyticsPlugin.Instance.TrackError(excecao);

                return Color.Transparent;
            }
        }
    }
}
