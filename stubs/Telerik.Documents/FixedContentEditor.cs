// Stands in for Telerik Document Processing's editing model
// (Telerik.Windows.Documents.Fixed.Model.Editing and .ColorSpaces): the editor that draws blocks
// and tables on a page through PdfSharpCore, their text properties, and cell borders.
using PdfSharpCore.Drawing;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Fonts;

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    public interface IBlockElement
    {
        bool HasPendingContent { get; }

        /// <summary>
        /// The size of the content that fits in availableSize; what does not fit is pending.
        /// </summary>
        Size Measure(Size availableSize);

        /// <summary>
        /// Keeps the content that fit at the last Measure and returns the rest.
        /// </summary>
        IBlockElement Split();

        internal void Draw(XGraphics graphics, double x, double y, Size size);
    }

    public class TextProperties
    {
        public FontBase Font { get; set; }

        public double FontSize { get; set; } = 12;
    }

    public enum BorderStyle
    {
        Single
    }

    public class Border
    {
        public Border(double thickness, BorderStyle borderStyle, RgbColor color)
        {
            Pen = new XPen(color.Color, thickness);
        }

        internal XPen Pen { get; }
    }

    public class FixedContentEditor
    {
        readonly RadFixedPage page;

        public FixedContentEditor(RadFixedPage page)
        {
            this.page = page;
        }

        public TextProperties TextProperties { get; } = new TextProperties();

        public SimplePosition Position { get; } = new SimplePosition();

        public void DrawBlock(IBlockElement block, Size size)
        {
            using (XGraphics graphics = page.OpenGraphics())
                block.Draw(graphics, Position.X, Position.Y, size);
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.ColorSpaces
{
    public class RgbColor
    {
        internal RgbColor(byte r, byte g, byte b)
        {
            Color = XColor.FromArgb(r, g, b);
        }

        internal XColor Color { get; }
    }

    public static class RgbColors
    {
        public static RgbColor Black { get; } = new RgbColor(0, 0, 0);
    }
}
