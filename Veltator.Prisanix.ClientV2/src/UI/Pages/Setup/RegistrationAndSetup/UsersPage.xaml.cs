/*
 * Code-behind for a compiled-XAML page that holds a list of user registration entries and exposes
 * commands for editing and deleting them.
 */
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Prism.Commands;
using Prism.Navigation;
using Prism.Ioc;
using Prism.Services;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsersPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Starts as an empty collection, so Users returns a collection until the setter assigns
        /// another one.
        /// </summary>
        private SmartCollection<UserRegistrationData> users = new SmartCollection<UserRegistrationData>();

        public SmartCollection<UserRegistrationData> Users
        {
            get => users;
            set => users = value;
        }

        public ICommand EditUserCommand { get; }
        public ICommand DeleteUserCommand { get; }

        #endregion

        #region Constructor

        public UsersPage()
        {
            // Loads the XAML-defined layout; this must run before any element named in the XAML is
            // used.
            InitializeComponent();
        }

        #endregion

    }
}
