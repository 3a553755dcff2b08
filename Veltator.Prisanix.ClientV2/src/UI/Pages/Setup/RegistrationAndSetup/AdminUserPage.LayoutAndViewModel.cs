/*
 * Builds the admin-user setup form in code and backs it with a view model and validator. The
 * entries bind two-way into Parameter.Administrator. Each error label reads the ValidationErrors
 * entry keyed by that field's path, with underscores in place of dots. The button, the toolbar
 * item and the PIN return key all invoke NavigateNextCommand. It validates and then opens
 * UsersPage, or it empties Users and opens CertificatePage when SingleUserOnly is set. Ticking the
 * checkbox or tapping its label changes SingleUserOnly and raises Parameter again, so the form
 * shows the new value.
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Veltator.Prisanix.ClientV2.Validation;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
    public partial class AdminUserPage : ContentPage
    {
        /// <summary>
        /// Unlike the other controls, these three are kept as fields so that code outside
        /// InitializeComponent can still reach them.
        /// </summary>
        private CustomEntry terminalCode;
        private CustomEntry posPin;
        private StackLayout stacklayoutHelperText;

        /// <summary>
        /// Every binding path is relative to the page's BindingContext, so each name must match a
        /// view-model property or a path under Parameter.
        /// </summary>
        private void InitializeComponent()
        {
            var nextToolbarItem = new ToolbarItem { Text = "Dalje" };
            nextToolbarItem.SetBinding(MenuItem.CommandProperty, "NavigateNextCommand");
            ToolbarItems.Add(nextToolbarItem);

            var nameEntry = new Entry { Placeholder = "Ime i prezime" };
            nameEntry.SetBinding(Entry.TextProperty, "Parameter.Administrator.Name");

            var singleUserOnlyCheckBox = new CheckBox();
            singleUserOnlyCheckBox.SetBinding(CheckBox.IsCheckedProperty, "Parameter.SingleUserOnly");
            var checkedChangedBehavior = new EventToCommandBehavior { EventName = nameof(CheckBox.CheckedChanged) };
            checkedChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "CheckedChangedCommand");
            singleUserOnlyCheckBox.Behaviors.Add(checkedChangedBehavior);

            var singleUserOnlyLabel = new Label { Text = "Samo jedan korisnik", VerticalOptions = LayoutOptions.Center };
            var singleUserOnlyTap = new TapGestureRecognizer();
            singleUserOnlyTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleSingleUserOnlyCommand");
            singleUserOnlyLabel.GestureRecognizers.Add(singleUserOnlyTap);

            var singleUserOnlyRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { singleUserOnlyCheckBox, singleUserOnlyLabel }
            };

            var emailEntry = new Entry { Placeholder = "E-mail", Keyboard = Keyboard.Email };
            emailEntry.SetBinding(Entry.TextProperty, "Parameter.Administrator.Email");
            var emailErrorLabel = new Label { TextColor = Color.Red };
            emailErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Administrator_Email]");

            var oibEntry = new Entry { Placeholder = "OIB", Keyboard = Keyboard.Numeric };
            oibEntry.SetBinding(Entry.TextProperty, "Parameter.Administrator.OIB");
            var oibErrorLabel = new Label { TextColor = Color.Red };
            oibErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Administrator_OIB]");

            terminalCode = new CustomEntry { Placeholder = "Oznaka operatera" };
            terminalCode.SetBinding(Entry.TextProperty, "Parameter.Administrator.TerminalCode");
            var terminalCodeErrorLabel = new Label { TextColor = Color.Red };
            terminalCodeErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Administrator_TerminalCode]");

            posPin = new CustomEntry { Placeholder = "PIN", IsPassword = true, Keyboard = Keyboard.Numeric };
            posPin.SetBinding(Entry.TextProperty, "Parameter.Administrator.PosPin");
            posPin.SetBinding(Entry.ReturnCommandProperty, "NavigateNextCommand");
            var posPinErrorLabel = new Label { TextColor = Color.Red };
            posPinErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Administrator_PosPin]");

            stacklayoutHelperText = new StackLayout();

            var nextButton = new Button { Text = "Dalje" };
            nextButton.SetBinding(Button.CommandProperty, "NavigateNextCommand");

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Children =
                    {
                        nameEntry,
                        singleUserOnlyRow,
                        emailEntry,
                        emailErrorLabel,
                        oibEntry,
                        oibErrorLabel,
                        terminalCode,
                        terminalCodeErrorLabel,
                        posPin,
                        posPinErrorLabel,
                        stacklayoutHelperText,
                        nextButton
                    }
                }
            };
        }
    }

    public class AdminUserPageViewModel : ViewModelBase<RegistrationAndSetupData, AdminUserPageViewModelValidator>
    {
        #region Fields

        /// <summary>
        /// The commands are created lazily on first access, so each property returns the same
        /// instance and IsActive stays on one object.
        /// </summary>
        private DelegateCommand _navigateNextCommand;
        private DelegateCommand _toggleSingleUserOnlyCommand;
        private DelegateCommand _checkedChangedCommand;

        #endregion

        #region Properties

        /// <summary>
        /// CanExecute is false while the command runs, so the button, toolbar item and PIN return
        /// key are disabled during a submit.
        /// </summary>
        public DelegateCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new DelegateCommand(ExecuteNavigateNext, () => !NavigateNextCommand.IsActive));

        /// <summary>
        /// CanExecute is false while a toggle runs, so a second label tap in that window is
        /// refused.
        /// </summary>
        public DelegateCommand ToggleSingleUserOnlyCommand => _toggleSingleUserOnlyCommand ?? (_toggleSingleUserOnlyCommand = new DelegateCommand(ExecuteToggleSingleUserOnly, () => !ToggleSingleUserOnlyCommand.IsActive));

        /// <summary>
        /// There is no CanExecute guard, so the command runs on every CheckedChanged event,
        /// including one caused by a label tap that updates the checkbox.
        /// </summary>
        public DelegateCommand CheckedChangedCommand => _checkedChangedCommand ?? (_checkedChangedCommand = new DelegateCommand(ExecuteCheckedChanged));

        #endregion

        public AdminUserPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            GoBackOnEscKey = true;
            SubmitOnEnterKey = true;
            SubmitOnEndKey = false;
            // Enter runs the same guarded NavigateNextCommand; End does not submit.
            SubmitDelegateCommand = NavigateNextCommand;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            //Needed because of: xaml:11 2020-11-25 10:27:13.48: Error display cross-platform UI: At index 1, TInput should not be null
            Parameter.Administrator.Name = Parameter.Administrator.Name;
            Parameter.Administrator.Email = Parameter.Administrator.Email;

            // Forces bindings on the nested Parameter paths to read the values again.
            RaisePropertyChanged(nameof(Parameter));
        }

        private void ExecuteToggleSingleUserOnly()
        {
            // This repeats the CanExecute check in case the command is called directly, for
            // example through code rather than the gesture.
            if (ToggleSingleUserOnlyCommand.IsActive) return;

            ToggleSingleUserOnlyCommand.IsActive = true;
            ToggleSingleUserOnlyCommand.RaiseCanExecuteChanged();

            try
            {
                // If the flag is false it becomes true, and if true it becomes false; the checkbox
                // then picks up the new value through the Parameter notification below.
                Parameter.SingleUserOnly = !Parameter.SingleUserOnly;
                
                // Raised on the whole Parameter so bindings to its nested SingleUserOnly path,
                // including the checkbox, are re-read.
                RaisePropertyChanged(nameof(Parameter));
            }
            finally
            {
                ToggleSingleUserOnlyCommand.IsActive = false;
                ToggleSingleUserOnlyCommand.RaiseCanExecuteChanged();
            }
            
        }
        
        private async void ExecuteNavigateNext()
        {
            // Guards against a second submit, since the button, toolbar item, PIN return key and
            // Enter key all reach this method.
            if (NavigateNextCommand.IsActive) return;

            // These are set before the first await, so the bound controls grey out before
            // validation and navigation begin.
            NavigateNextCommand.IsActive = true;
            NavigateNextCommand.RaiseCanExecuteChanged();

            try
            {
                // On failure the page stays put, and the finally block still clears IsActive.
                if (!Validate()) return;

                //Clear list of users if user has selected that this is a single user out solution
                if (!Parameter.SingleUserOnly)  await _navigationService.NavigateAsync<UsersPage, RegistrationAndSetupData>(Parameter);
                else
                {
                    // Single-user mode drops any users entered earlier, so none reach the
                    // certificate step.
                    Parameter.Users.Clear();
                    // Only Users is cleared; the Administrator entered on this page is passed on
                    // unchanged.
                    await _navigationService.NavigateAsync<CertificatePage, RegistrationAndSetupData>(Parameter); 
                } 
            }
            finally
            {
                // IsActive is cleared after navigation completes or validation fails, so coming
                // back to this page leaves the command usable.
                NavigateNextCommand.IsActive = false;
                NavigateNextCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// This is public so the checkbox behaviour can reach it through the command; it only tells
        /// bindings under Parameter to read again.
        /// </summary>
        public void ExecuteCheckedChanged()
        {
            RaisePropertyChanged(nameof(Parameter));
        }

    }

    public class AdminUserPageViewModelValidator : AbstractValidator<AdminUserPageViewModel>
    {
        public AdminUserPageViewModelValidator()
        {
            // Stop cascade means an empty OIB reports only the required message; Must also passes
            // blanks so it never reports a second error.
            RuleFor(x => x.Parameter.Administrator.OIB).Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage("Obavezan unos OIB-a!")
                .Must(x => string.IsNullOrWhiteSpace(x) || OibValidator.IsValid(x)).WithMessage("OIB nije valjan!");

            // Up to 50 characters are accepted; 51 fails.
            RuleFor(x => x.Parameter.Administrator.PosPin).NotEmpty().WithMessage("Obavezan unos PIN-a!")
                .MaximumLength(50).WithMessage("Limit je 50 znakova!");

            // The default cascade applies here, but an empty code fails only NotEmpty, because
            // MaximumLength passes on empty or null values.
            RuleFor(x => x.Parameter.Administrator.TerminalCode).NotEmpty().WithMessage("Obavezan unos oznake operatera!")
                .MaximumLength(50).WithMessage("Limit je 50 znakova");
        }
    }
}
