/*
 * Describes the terms-and-conditions document and builds two display strings from it: an HTML
 * anchor pointing at DocumentUrl and a size-and-date line.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class TermsAndConditionsInfo
    {
        public string DocumentUrl { get; set; }
        public DateTimeOffset? DocumentDate { get; set; }
        public string FileName { get; set; }
        public long? FileSize { get; set; }
        public byte[] DocumentPDF { get; set; }



        public string Helper_DocumentUrl
        {
            get
            {
                return "<a href=\"" + DocumentUrl + "\">Otvori u web pregledniku</a>";
            }
        }

        public string Helper_FileInfo
        {
            get
            {
                // Needs both FileSize and DocumentDate set, since .Value throws on null; e.g.
                // 2621440 gives "2.5 MB", then the date as dd.MM.yyyy. with a trailing dot.
                return $"{Math.Round(FileSize.Value / 1048576.0, 1)} MB, {DocumentDate.Value.Date.ToString("dd.MM.yyyy.")}";
            }
        }
    }
}
