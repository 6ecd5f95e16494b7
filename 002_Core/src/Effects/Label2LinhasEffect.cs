/*
 * Routes to the platform effect exported as Core.Effects.Label2LinhasEffect; the names must match.
 */
using Xamarin.Forms;

namespace Core.Effects
{
    public class Label2LinhasEffect : RoutingEffect
    {
        public Label2LinhasEffect() : base("Core.Effects.Label2LinhasEffect")
        {
        }
    }
}
