namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// PdvWarningPage implementation.
    /// </summary> 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdvWarningPage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Initializes new instance of <see cref="PdvWarningPage"/> class.
        /// </summary>
        public PdvWarningPage()
        {
            // Builds the controls declared in the XAML, compiled ahead of time; named elements
            // stay null until this call.
            this.InitializeComponent();
        }
    }
}
