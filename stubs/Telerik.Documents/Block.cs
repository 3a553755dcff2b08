// Stands in for Telerik Document Processing's Block (Telerik.Windows.Documents.Fixed.Model.Editing)
// and HorizontalAlignment (.Flow): a paragraph of text, line breaks and images that wraps to a
// width, measured and drawn with PdfSharpCore.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharpCore.Drawing;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
    public enum HorizontalAlignment
    {
        Left,
        Right,
        Center
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    public class Block : IBlockElement
    {
        /// <summary>
        /// A word with the spaces after it, a line break, or an image.
        /// </summary>
        class Inline
        {
            public string Text;
            public FontBase Font;
            public double FontSize;
            public ImageSource Image;
            public bool IsBreak;
        }

        class Line
        {
            public int Start;
            public int End;
            public double Width;
            /// <summary>
            /// The width without the spaces after the last word.
            /// </summary>
            public double Trimmed;
            public double Height;
        }

        readonly List<Inline> inlines = new List<Inline>();
        int fitting;

        public TextProperties TextProperties { get; } = new TextProperties();

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public double LineSpacing { get; set; } = 1;

        public bool HasPendingContent
        {
            get { return fitting < inlines.Count; }
        }

        public void InsertText(string text)
        {
            foreach (Match word in Regex.Matches(text, @"\S+\s*|\s+"))
                inlines.Add(new Inline { Text = word.Value, Font = TextProperties.Font, FontSize = TextProperties.FontSize });
            fitting = inlines.Count;
        }

        public void InsertLineBreak()
        {
            inlines.Add(new Inline { IsBreak = true, Font = TextProperties.Font, FontSize = TextProperties.FontSize });
            fitting = inlines.Count;
        }

        public void InsertImage(ImageSource source)
        {
            inlines.Add(new Inline { Image = source });
            fitting = inlines.Count;
        }

        public Size Measure()
        {
            return Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        }

        public Size Measure(Size availableSize)
        {
            double width = 0;
            double height = 0;
            fitting = 0;
            foreach (Line line in layout(availableSize.Width))
            {
                if (height + line.Height > availableSize.Height)
                    return new Size(width, height);
                width = Math.Max(width, line.Trimmed);
                height += line.Height;
                fitting = line.End;
            }
            fitting = inlines.Count;
            return new Size(width, height);
        }

        public IBlockElement Split()
        {
            var rest = new Block { HorizontalAlignment = HorizontalAlignment, LineSpacing = LineSpacing };
            rest.inlines.AddRange(inlines.Skip(fitting));
            rest.fitting = rest.inlines.Count;
            inlines.RemoveRange(fitting, inlines.Count - fitting);
            return rest;
        }

        void IBlockElement.Draw(XGraphics graphics, double x, double y, Size size)
        {
            foreach (Line line in layout(size.Width))
            {
                double left = x;
                if (HorizontalAlignment == HorizontalAlignment.Right)
                    left += size.Width - line.Trimmed;
                else if (HorizontalAlignment == HorizontalAlignment.Center)
                    left += (size.Width - line.Trimmed) / 2;
                for (int i = line.Start; i < line.End; i++)
                {
                    Inline inline = inlines[i];
                    if (inline.Image != null)
                    {
                        graphics.DrawImage(inline.Image.CreateImage(), left, y + line.Height - inline.Image.Height, inline.Image.Width, inline.Image.Height);
                        left += inline.Image.Width;
                    }
                    else if (!inline.IsBreak)
                    {
                        // Words of one font that follow each other are drawn as one string.
                        string text = inline.Text;
                        while (i + 1 < line.End && inlines[i + 1].Text != null && inlines[i + 1].Font == inline.Font && inlines[i + 1].FontSize == inline.FontSize)
                            text += inlines[++i].Text;
                        XFont font = inline.Font.GetFont(inline.FontSize);
                        // This stub always draws text with a black brush, while Telerik's Block
                        // paints text in the fill color of its graphic properties.
                        graphics.DrawString(text, font, XBrushes.Black, left, y + line.Height - font.GetHeight(), XStringFormats.TopLeft);
                        left += graphics.MeasureString(text, font).Width;
                    }
                }
                y += line.Height;
            }
        }

        /// <summary>
        /// Breaks the content into lines no wider than maxWidth, but for a word wider than it.
        /// A line's height is its tallest item, text taking LineSpacing times its font height with
        /// the extra space above it. A break at the end leaves an empty line after it.
        /// </summary>
        List<Line> layout(double maxWidth)
        {
            var lines = new List<Line>();
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
            var line = new Line();
            for (int i = 0; i < inlines.Count; i++)
            {
                Inline inline = inlines[i];
                double width = 0;
                double trimmedWidth = 0;
                double height;
                if (inline.Image != null)
                {
                    width = trimmedWidth = inline.Image.Width;
                    height = inline.Image.Height;
                }
                else
                {
                    XFont font = inline.Font.GetFont(inline.FontSize);
                    height = font.GetHeight() * LineSpacing;
                    if (!inline.IsBreak)
                    {
                        width = measure.MeasureString(inline.Text, font).Width;
                        trimmedWidth = measure.MeasureString(inline.Text.TrimEnd(), font).Width;
                    }
                }
                if (line.End > line.Start && line.Width + trimmedWidth > maxWidth)
                {
                    lines.Add(line);
                    line = new Line { Start = i, End = i };
                }
                line.End = i + 1;
                line.Height = Math.Max(line.Height, height);
                if (inline.IsBreak)
                {
                    lines.Add(line);
                    line = new Line { Start = i + 1, End = i + 1, Height = i + 1 == inlines.Count ? height : 0 };
                }
                else
                {
                    line.Trimmed = line.Width + trimmedWidth;
                    line.Width += width;
                }
            }
            if (line.End > line.Start || line.Height > 0)
                lines.Add(line);
            return lines;
        }
    }
}
