/*
 * Splits the bound text at each matched link. The stretches between links become plain spans, and
 * each link becomes an underlined span whose tap command opens the captured address; tags inside
 * any stretch are stripped.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// Turns a text with HTML links into a label's FormattedText: each &lt;a href="..."&gt;text&lt;/a&gt;
    /// becomes an underlined span that opens its address when tapped; other tags are dropped.
    /// </summary>
    public class HtmlLabelConverter : IValueConverter
    {
        /// <summary>
        /// Group 1 is the quoted href and group 2 the link text; Singleline lets the text cross
        /// lines, and the lazy match ends at the first closing tag.
        /// </summary>
        private static readonly Regex Link = new Regex("<a\\s+[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex("<[^>]+>");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formatted = new FormattedString();
            var html = value as string ?? string.Empty;
            var position = 0;
            foreach (Match match in Link.Matches(html))
            {
                AddText(formatted, html.Substring(position, match.Index - position));
                var address = match.Groups[1].Value;
                var span = new Span { Text = Tag.Replace(match.Groups[2].Value, string.Empty), TextDecorations = TextDecorations.Underline };
                span.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Device.OpenUri(new Uri(address))) });
                formatted.Spans.Add(span);
                position = match.Index + match.Length;
            }
            // For "a <b>x</b> <a href='u'>y</a> z" the spans are "a x ", an underlined "y", then
            // the tail " z".
            AddText(formatted, html.Substring(position));
            return formatted;
        }

        private static void AddText(FormattedString formatted, string html)
        {
            // Adjacent links, or a link at either end, leave empty stretches, which add no span.
            if (html.Length > 0)
                formatted.Spans.Add(new Span { Text = Tag.Replace(html, string.Empty) });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
