// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Primitives.RadHighlightLabel: a label
// showing UnformattedText with each occurrence of HighlightText (ignoring case) in
// HighlightTextColor.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadHighlightLabel : Label
    {
        private Color _highlightTextColor = Color.Default;

        public static readonly BindableProperty UnformattedTextProperty =
            BindableProperty.Create(nameof(UnformattedText), typeof(string), typeof(RadHighlightLabel), propertyChanged: Highlight);

        public static readonly BindableProperty HighlightTextProperty =
            BindableProperty.Create(nameof(HighlightText), typeof(string), typeof(RadHighlightLabel), propertyChanged: Highlight);

        public string UnformattedText
        {
            get { return (string)GetValue(UnformattedTextProperty); }
            set { SetValue(UnformattedTextProperty, value); }
        }

        public string HighlightText
        {
            get { return (string)GetValue(HighlightTextProperty); }
            set { SetValue(HighlightTextProperty, value); }
        }

        /// <summary>
        /// A plain property here, so bindings and style setters cannot set it, unlike Telerik's
        /// RadHighlightLabel, where it is bindable; each set rebuilds the spans.
        /// </summary>
        public Color HighlightTextColor
        {
            get { return _highlightTextColor; }
            set { _highlightTextColor = value; Highlight(this, null, null); }
        }

        private static void Highlight(BindableObject bindable, object oldValue, object newValue)
        {
            var label = (RadHighlightLabel)bindable;
            var text = label.UnformattedText ?? string.Empty;
            var highlight = label.HighlightText;
            var formatted = new FormattedString();
            var start = 0;
            while (!string.IsNullOrEmpty(highlight) && start < text.Length)
            {
                var found = text.IndexOf(highlight, start, StringComparison.OrdinalIgnoreCase);
                if (found < 0)
                    break;
                if (found > start)
                    formatted.Spans.Add(new Span { Text = text.Substring(start, found - start) });
                formatted.Spans.Add(new Span { Text = text.Substring(found, highlight.Length), TextColor = label.HighlightTextColor });
                start = found + highlight.Length;
            }
            if (start < text.Length)
                formatted.Spans.Add(new Span { Text = text.Substring(start) });
            label.FormattedText = formatted;
        }
    }
}
