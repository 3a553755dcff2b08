/*
 * Loads two TrueType fonts embedded as manifest resources in the executing assembly, registers
 * each with the document library's FontsRepository, and exposes the resulting FontBase objects
 * through static properties. Init must run before either property is read, because until it sets
 * the completion flag both getters throw. A second Init call returns at once, so loading and
 * registration happen once per process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Fonts;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders
{
    public static class FiskalnaFontsRepository
    {
        /// <summary>
        /// Set only at the end of Init, after both fonts are assigned; either font may still be
        /// null at that point if its registration failed.
        /// </summary>
        static bool initComplete = false;
        static FontBase invoiceFont;
        static FontBase invoiceFontBold;

        public static FontBase InvoiceFont
        {
            get
            {
                if (!initComplete)
                    throw new Exception("Font repository not initialized");
                return invoiceFont;
            }
        }

        public static FontBase InvoiceFontBold
        {
            get
            {
                if (!initComplete)
                    throw new Exception("Font repository not initialized");
                return invoiceFontBold;
            }
        }

        public static void Init()
        {
            if (initComplete) return;
            // Resources are matched by file-name suffix, so the namespace prefix the build gives
            // the embedded resource does not matter.
            byte[] fontFile = loadFontFromAssembly("LiberationSans-Regular.ttf");
            invoiceFont = registerFont("Liberation Sans", FontStyles.Normal, FontWeights.Normal, fontFile);

            fontFile = loadFontFromAssembly("LiberationSans-Bold.ttf");
            invoiceFontBold = registerFont("Liberation Sans Bold", FontStyles.Normal, FontWeights.Bold, fontFile);
            initComplete = true;
        }

        private static byte[] loadFontFromAssembly(string ttfFileName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The match ignores case, and Single throws if no resource name ends with the file
            // name or if more than one does, for example two resources in different folders both
            // ending in LiberationSans-Bold.ttf.
            var resourceName = assembly.GetManifestResourceNames()
                  .Where(name => name.ToLower().EndsWith(ttfFileName.ToLower()))
                  .Single();
            Stream stream = assembly.GetManifestResourceStream(resourceName);

            // The following code show how to read the bytes of the manifest resource stream:
            byte[] result = new byte[stream.Length];
            stream.Read(result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Registers the bytes under fontName, then asks the repository to build a FontBase for
        /// that family. Any exception, including the one thrown here when creation fails, is caught
        /// and becomes a null return, so Init still completes.
        /// </summary>
        private static FontBase registerFont(string fontName, FontStyle style, FontWeight weight, byte[] fontFile)
        {
            try
            {
                FontsRepository.RegisterFont(new FontFamily(fontName), FontStyles.Normal, FontWeights.Normal, fontFile);
                FontBase fontBase = null;
                bool success = FontsRepository.TryCreateFont(new FontFamily(fontName), out fontBase);
                if (!success)
                    throw new Exception("Can't load font from assembly (" + fontName + ")");
                return fontBase;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
