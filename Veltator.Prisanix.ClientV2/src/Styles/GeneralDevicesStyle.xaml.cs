/*
 * Provides a style dictionary defined in XAML, plus one shared instance that all callers can
 * reuse.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Styles
{
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        public GeneralDevicesStyle()
        {
            // Loads the resources declared in the paired XAML; without this call the dictionary
            // stays empty.
            InitializeComponent();
        }

        /// <summary>
        /// Built once by the static initializer, so every read returns the same dictionary object.
        /// </summary>
        public static GeneralDevicesStyle SharedInstance { get; } = new GeneralDevicesStyle();
    }
}
