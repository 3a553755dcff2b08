// Stands in for Telerik Document Processing's fixed document model
// (Telerik.Windows.Documents.Fixed.Model and .Data): a document of pages, each a PdfSharpCore
// page, and the position at which an editor draws.
using System.Collections.Generic;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Telerik.Documents.Primitives;

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        public RadFixedDocument()
        {
            Pages = new PageCollection(Pdf);
        }

        internal PdfDocument Pdf { get; } = new PdfDocument();

        public PageCollection Pages { get; }
    }

    public class PageCollection
    {
        readonly PdfDocument pdf;
        readonly List<RadFixedPage> pages = new List<RadFixedPage>();

        internal PageCollection(PdfDocument pdf)
        {
            this.pdf = pdf;
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public RadFixedPage this[int index]
        {
            get { return pages[index]; }
        }

        public RadFixedPage AddPage()
        {
            var page = new RadFixedPage(pdf.AddPage());
            pages.Add(page);
            return page;
        }
    }

    public class RadFixedPage
    {
        /// <summary>
        /// Points (1/72 inch) per device independent pixel (1/96 inch).
        /// </summary>
        internal const double PointsPerDip = 0.75;

        readonly PdfPage page;

        internal RadFixedPage(PdfPage page)
        {
            this.page = page;
        }

        public Size Size
        {
            set
            {
                page.Width = XUnit.FromPoint(value.Width * PointsPerDip);
                page.Height = XUnit.FromPoint(value.Height * PointsPerDip);
            }
        }

        /// <summary>
        /// Graphics appending to the page's content, measuring in device independent pixels.
        /// </summary>
        internal XGraphics OpenGraphics()
        {
            XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
            graphics.ScaleTransform(PointsPerDip);
            return graphics;
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Data
{
    public class SimplePosition
    {
        internal double X { get; private set; }

        internal double Y { get; private set; }

        public void Translate(double offsetX, double offsetY)
        {
            X = offsetX;
            Y = offsetY;
        }
    }
}
