// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.PdfViewer.RadPdfViewer: a view that
// holds the PDF document it is given (Source) and the way its pages are laid out. Nothing here
// renders PDF, so the view draws no pages.
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    public enum LayoutMode
    {
        ContinuousScroll
    }

    public class RadPdfViewer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(RadPdfViewer));

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public LayoutMode LayoutMode { get; set; }
    }
}
