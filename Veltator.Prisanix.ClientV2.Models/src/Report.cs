using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.Models
{
    /// <summary>
    /// Describes one report for the report view; only the empty-list message and the print support
    /// get defaults.
    /// </summary>
    public class Report
    {
        public Report()
        {
            EmptyListMessage = "Nema pronađenih stavki";
            // Reports start with no printing until a definition sets PrintSupport.
            PrintSupport = ReportPrintSupport.None;
        }
        public string DisplayName { get; set; }
        public string LoadingDialogDocumentTitle { get; set; }
        public string ViewName { get; set; }
        public ReportPrintSupport PrintSupport { get; set; }
        public bool SupportsTimeInterval { get; set; }
        public bool SupportsPrintAll { get; set; }
        /// <summary>
        /// Date interval specified by user.
        /// </summary>
        public DateInterval DateInterval { get; set; }
        /// <summary>
        /// Message for showing when report is empty.
        /// </summary>
        public string EmptyListMessage { get; set; }
        /// <summary>
        /// True if report is shown from locally created documents.
        /// </summary>
        public bool IsLocal { get; set; }
        /// <summary>
        /// Helper property for easier xaml bindings.
        /// </summary>		
        public string Helper_EmptyString { get; }
    }
}
