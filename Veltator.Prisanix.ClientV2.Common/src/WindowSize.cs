namespace Veltator.Prisanix.ClientV2.Common
{
    /// <summary>
    /// The size of the application window, published whenever it changes.
    /// </summary>
    public class WindowSize
    {
        public double Width { get; }

        public double Height { get; }

        public WindowSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }
}
