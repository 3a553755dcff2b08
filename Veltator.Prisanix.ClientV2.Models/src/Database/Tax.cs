/*
 * Maps a Taxes row that groups up to three tax kinds, Ostalo, PDV and PNP, under a TaxGroupID with
 * a ValidFrom time. Each kind has its own code, ID, name, percent and type, all nullable. ToString
 * builds the display text.
 */
using System;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Taxes")]
    public class Tax
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int TaxGroupID { get; set; }
        public int CompanyID { get; set; }
        public string Desciption { get; set; }
        public string Name { get; set; }
        public string OstaloCode { get; set; }
        public int? OstaloID { get; set; }
        public string OstaloName { get; set; }
        public decimal? OstaloPercent { get; set; }
        public string OstaloType { get; set; }
        public string PDVCode { get; set; }
        public int? PDVID { get; set; }
        public string PDVName { get; set; }
        public decimal? PDVPercent { get; set; }
        public string PDVType { get; set; }
        public string PNPCode { get; set; }
        public int? PNPID { get; set; }
        public string PNPName { get; set; }
        public decimal? PNPPercent { get; set; }
        public string PNPType { get; set; }
        public DateTimeOffset ValidFrom { get; set; }

        public override string ToString()
        {
            // Adds the description in parentheses only when it has visible characters. For
            // example, Name "A" with Desciption "B" gives "A  (B)", and a blank description gives
            // "A ".
            string description = string.IsNullOrWhiteSpace(Desciption) ? "" : " (" + Desciption + ")";
            return Name + " " + description;
        }
    }
}
