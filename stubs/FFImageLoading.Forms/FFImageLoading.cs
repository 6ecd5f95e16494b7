// Stand-in for the Xamarin.FFImageLoading(.Forms) packages (not served here): the image cache
// that Core empties, and the CachedImage view its XAML uses. It loads and draws nothing.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Cache;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>
        /// Already finished: there is no cache. Safe to .Wait() anywhere (Core does, inside the
        /// Realm migration).
        /// </summary>
        public Task InvalidateCacheAsync(CacheType cacheType) => Task.CompletedTask;
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All }
}

namespace FFImageLoading.Work
{
    /// <summary>Element type of CachedImage.Transformations.</summary>
    public interface ITransformation { }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);
        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
                defaultValueCreator: _ => new List<ITransformation>());

        /// <summary>A string (XAML literal or bound value) becomes an ImageSource as for Image.Source.</summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }

        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

        /// <summary>Never null; XAML adds its items to it.</summary>
        public List<ITransformation> Transformations { get => (List<ITransformation>)GetValue(TransformationsProperty); set => SetValue(TransformationsProperty, value); }
    }
}
