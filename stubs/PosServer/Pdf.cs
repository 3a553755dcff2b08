// Stands in for the back-end server's terms-and-conditions document: a one-page PDF of plain text
// in the standard Helvetica font, the Croatian letters reached through the font's encoding.
using System.Collections.Generic;
using System.Text;

namespace PosServer
{
    public static class Pdf
    {
        private const string Croatian = "čćđČĆĐšžŠŽ";
        private static readonly string[] Codes = { "\\200", "\\201", "\\202", "\\203", "\\204", "\\205", "\\232", "\\236", "\\212", "\\216" };

        public static byte[] FromText(string text)
        {
            var content = new StringBuilder("BT /F1 11 Tf 50 790 Td 15 TL");
            foreach (var line in text.Split('\n'))
            {
                content.Append(" (");
                foreach (var ch in line)
                    content.Append(Croatian.IndexOf(ch) >= 0 ? Codes[Croatian.IndexOf(ch)] : ch == '(' || ch == ')' || ch == '\\' ? "\\" + ch : ch.ToString());
                content.Append(") '");
            }
            content.Append(" ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding << /BaseEncoding /WinAnsiEncoding /Differences [128 /ccaron /cacute /dcroat /Ccaron /Cacute /Dcroat] >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
