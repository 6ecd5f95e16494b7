/*
 * Routes to the platform effect exported as Core.Effects.Label5LinhasEffect; the names must match.
 */
using Xamarin.Forms;

namespace Core.Effects
{
    public class Label5LinhasEffect : RoutingEffect
    {
        public Label5LinhasEffect() : base("Core.Effects.Label5LinhasEffect")
        {
        }
    }
}
