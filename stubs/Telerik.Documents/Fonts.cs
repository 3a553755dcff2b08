// Stands in for Telerik Document Processing fonts (Telerik.Documents.Core.Fonts and
// Telerik.Windows.Documents.Fixed.Model.Fonts): TrueType fonts registered from their bytes are
// served to PdfSharpCore through its font resolver.
using System.Collections.Generic;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;
using Telerik.Documents.Core.Fonts;

namespace Telerik.Documents.Core.Fonts
{
    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Name = familyName;
        }

        internal string Name { get; }
    }

    public struct FontStyle
    {
        internal FontStyle(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public struct FontWeight
    {
        internal FontWeight(int weight)
        {
            Weight = weight;
        }

        internal int Weight { get; }
    }

    /// <summary>
    /// Only Normal is defined here, while Telerik's FontStyles also offers Italic and Oblique.
    /// </summary>
    public static class FontStyles
    {
        public static FontStyle Normal { get; } = new FontStyle("Normal");
    }

    /// <summary>
    /// Only Normal (400) and Bold (700) are defined here, while Telerik's FontWeights also offers
    /// the other standard weights, such as Light and SemiBold.
    /// </summary>
    public static class FontWeights
    {
        public static FontWeight Normal { get; } = new FontWeight(400);

        public static FontWeight Bold { get; } = new FontWeight(700);
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Fonts
{
    public class FontBase
    {
        readonly string faceName;
        readonly Dictionary<double, XFont> sizes = new Dictionary<double, XFont>();

        internal FontBase(string faceName)
        {
            this.faceName = faceName;
        }

        internal XFont GetFont(double size)
        {
            lock (sizes)
            {
                if (!sizes.TryGetValue(size, out XFont font))
                {
                    font = new XFont(faceName, size, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
                    sizes[size] = font;
                }
                return font;
            }
        }
    }

    public static class FontsRepository
    {
        static readonly Dictionary<string, byte[]> faces = new Dictionary<string, byte[]>();

        static FontsRepository()
        {
            GlobalFontSettings.FontResolver = new Resolver();
        }

        public static void RegisterFont(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, byte[] data)
        {
            lock (faces)
                faces[faceName(fontFamily, fontStyle, fontWeight)] = data;
        }

        public static bool TryCreateFont(FontFamily fontFamily, out FontBase font)
        {
            string name = faceName(fontFamily, FontStyles.Normal, FontWeights.Normal);
            lock (faces)
                font = faces.ContainsKey(name) ? new FontBase(name) : null;
            return font != null;
        }

        static string faceName(FontFamily family, FontStyle style, FontWeight weight)
        {
            return family.Name + "|" + style.Name + "|" + weight.Weight;
        }

        class Resolver : IFontResolver
        {
            public string DefaultFontName
            {
                get
                {
                    lock (faces)
                        return faces.Keys.FirstOrDefault();
                }
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(familyName);
            }

            public byte[] GetFont(string faceName)
            {
                lock (faces)
                    return faces[faceName];
            }
        }
    }
}
