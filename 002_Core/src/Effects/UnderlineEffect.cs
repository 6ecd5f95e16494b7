/*
 * Routes to the platform effect exported as Core.Effects.UnderlineEffect; the names must match.
 */
using Xamarin.Forms;

namespace Core.Effects
{
    public class UnderlineEffect : RoutingEffect
    {
        public UnderlineEffect() : base("Core.Effects.UnderlineEffect")
        {
        }
    }
}
