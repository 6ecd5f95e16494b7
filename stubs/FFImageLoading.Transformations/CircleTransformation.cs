// Stand-in for the Xamarin.FFImageLoading.Transformations package (not served here): the one
// transformation Core's XAML puts on a CachedImage. It changes nothing, as nothing is drawn.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public CircleTransformation() { }
    }
}
