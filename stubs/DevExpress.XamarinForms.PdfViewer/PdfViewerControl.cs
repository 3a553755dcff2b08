// Stand-in for DevExpress's DevExpress.XamarinForms.PdfViewer.PdfViewerControl: a view that holds
// the PDF document it is given (DocumentSource, a file path) and its viewing options. Nothing here
// renders PDF, so the view draws no pages.
using Xamarin.Forms;

namespace DevExpress.XamarinForms.PdfViewer
{
    public class PdfViewerControl : View
    {
        public string DocumentSource { get; set; }

        public bool AllowZoom { get; set; }

        public bool AutoSaveForm { get; set; }

        public string AccessibilityHint { get; set; }
    }
}
