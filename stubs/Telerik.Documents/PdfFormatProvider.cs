// Stands in for Telerik Document Processing's PDF export
// (Telerik.Windows.Documents.Fixed.FormatProviders.Pdf and .Export): saves the PdfSharpCore
// document behind a RadFixedDocument.
using System.IO;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
        public PdfExportSettings ExportSettings { get; } = new PdfExportSettings();

        public byte[] Export(RadFixedDocument document)
        {
            using (var output = new MemoryStream())
            {
                document.Pdf.Save(output, false);
                return output.ToArray();
            }
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export
{
    /// <summary>
    /// Only plain PDF is written, so None is the one compliance level.
    /// </summary>
    public enum PdfComplianceLevel
    {
        None
    }

    public class PdfExportSettings
    {
        public PdfComplianceLevel ComplianceLevel { get; set; }
    }
}
