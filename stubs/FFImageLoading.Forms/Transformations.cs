// Stand-in for FFImageLoading's ITransformation, CircleTransformation and TintTransformation:
// the settings of each transformation, applied only where images are drawn.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public double BorderSize { get; set; }
        public string BorderHexColor { get; set; }
    }

    public class TintTransformation : FFImageLoading.Work.ITransformation
    {
        public string HexColor { get; set; }
        public bool EnableSolidColor { get; set; }
    }
}
