// Stand-in for FFImageLoading.Forms' CachedImage and ImageSourceConverter: an Xamarin.Forms Image
// that keeps the loading options and transformations set on it; nothing here decodes or draws.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool? FadeAnimationEnabled { get; set; }
        public int? LoadingDelay { get; set; }
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
        }
    }
}
