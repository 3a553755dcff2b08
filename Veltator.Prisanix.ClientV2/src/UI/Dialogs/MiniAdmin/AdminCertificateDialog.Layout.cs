/*
 * Builds the certificate dialog in code: a platform-specific chooser button, the chosen file name
 * or a placeholder, a password entry shown only once a file is chosen, and cancel and save buttons
 * bound to view model commands.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Prism.Services.Dialogs.Xaml;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public partial class AdminCertificateDialog : AbsoluteLayout
    {
        private CustomEntry cePassword;

        /// <summary>
        /// Resource keys must exist in application resources or the cast throws; Android and UWP
        /// branches differ, other platforms keep defaults.
        /// </summary>
        private void InitializeComponent()
        {
            T FromResources<T>(string key) => (T)Application.Current.Resources[key];

            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;
            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            var hasValueConverter = new HasValueConverter();
            Resources = new ResourceDictionary();
            Resources.Add("HasValueConverter", hasValueConverter);

            SetValue(DialogLayout.RelativeHeightRequestProperty, 1d);
            SetValue(DialogLayout.RelativeWidthRequestProperty, 1d);
            SetValue(DialogLayout.UseMaskProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var mainLayout = new StackLayout { Style = FromResources<Style>("MainStackLayoutFrame") };

            // Header
            var header = new StackLayout { Style = FromResources<Style>("DialogHeader") };
            header.Children.Add(new Label
            {
                Style = FromResources<Style>("DialogTitleLabel"),
                Text = "Učitavanje FINA certifikata"
            });
            mainLayout.Children.Add(header);
            mainLayout.Children.Add(new BoxView { Style = FromResources<Style>("BoxViewLine") });

            // Form
            var formContent = new StackLayout();
            if (isAndroid)
                formContent.Padding = new Thickness(20, 0, 20, 20);
            if (isAndroid)
                formContent.BackgroundColor = FromResources<Color>("Droid_DefaultBackgroundColor");
            else if (isUwp)
                formContent.BackgroundColor = FromResources<Color>("UWP_DefaultBackgroundColor");

            formContent.Children.Add(new Label
            {
                Style = FromResources<Style>("TitleLabel"),
                Text = "Odabir certifikata"
            });
            formContent.Children.Add(new BoxView { Style = FromResources<Style>("BoxViewLine") });

            var fieldsLayout = new StackLayout { Spacing = 20 };
            if (isAndroid)
                fieldsLayout.Padding = new Thickness(0, 15);
            else if (isUwp)
                fieldsLayout.Padding = new Thickness(15);

            var buttonsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (isUwp)
            {
                buttonsLayout.HorizontalOptions = LayoutOptions.Start;
                buttonsLayout.WidthRequest = 260;
            }
            else if (isAndroid)
            {
                buttonsLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

            var loadButton = new CustomButton
            {
                Padding = new Thickness(0, 0, 40, 0),
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 40),
                ImageSource = ImageSource.FromFile("Assets/upload.png"),
                IsVisible = !isAndroid,
                Text = "Odaberi certifikat"
            };
            loadButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Primary);
            loadButton.SetBinding(Button.CommandProperty, "LoadCertificateCommand");
            buttonsLayout.Children.Add(loadButton);

            var loadButtonPhone = new CustomButton
            {
                Padding = new Thickness(15, 0, 40, 0),
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ImageSource = ImageSource.FromFile("uploadphone.xml"),
                IsVisible = !isUwp,
                Text = "Odaberi certifikat"
            };
            loadButtonPhone.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Primary);
            loadButtonPhone.SetBinding(Button.CommandProperty, "LoadCertificateCommand");
            loadButtonPhone.SetValue(CustomButton.ShowImageProperty, true);
            buttonsLayout.Children.Add(loadButtonPhone);

            fieldsLayout.Children.Add(buttonsLayout);

            var fileNameLabel = new Label { Style = FromResources<Style>("DefaultColorLabel") };
            fileNameLabel.SetBinding(Label.TextProperty, "Parameter.FileName");

            var hasFileTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Parameter.FileName", converter: hasValueConverter),
                Value = true
            };
            hasFileTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = new Binding("Parameter.FileName") });
            fileNameLabel.Triggers.Add(hasFileTrigger);

            var noFileTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Parameter.FileName", converter: hasValueConverter),
                Value = false
            };
            noFileTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Certifikat nije odabran" });
            fileNameLabel.Triggers.Add(noFileTrigger);

            fieldsLayout.Children.Add(fileNameLabel);

            // Password
            var passwordLayout = new StackLayout();
            passwordLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Parameter.FileName", converter: hasValueConverter));
            passwordLayout.Children.Add(new Label { Text = "Lozinka certifikata" });

            var passwordFrame = new Frame { Style = FromResources<Style>("InputControlFrame") };
            Grid.SetRow(passwordFrame, 1);
            Grid.SetColumn(passwordFrame, 0);

            cePassword = new CustomEntry
            {
                StyleId = "cePassword",
                IsPassword = true,
                MaxLength = 100,
                Placeholder = "lozinka"
            };
            cePassword.SetBinding(Entry.TextProperty, "Parameter.Password");

            var focusedBehavior = new EventToCommandBehavior
            {
                EventName = "Focused",
                CommandParameter = "Parameter_Password"
            };
            focusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ClearValidationErrorsCommand");
            cePassword.Behaviors.Add(focusedBehavior);

            var unfocusedBehavior = new EventToCommandBehavior { EventName = "Unfocused" };
            unfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ValidateCommand");
            cePassword.Behaviors.Add(unfocusedBehavior);

            passwordFrame.Content = cePassword;
            passwordLayout.Children.Add(passwordFrame);

            var passwordErrorLabel = new Label { Style = FromResources<Style>("ErrorLabel") };
            passwordErrorLabel.SetBinding(Label.TextProperty, "ValidationErrors[Parameter_Password]");
            passwordLayout.Children.Add(passwordErrorLabel);

            fieldsLayout.Children.Add(passwordLayout);
            formContent.Children.Add(fieldsLayout);

            var formFrame = new Frame
            {
                Style = FromResources<Style>("DialogBorderFrame"),
                Content = formContent
            };
            var formShadows = new Shadows
            {
                Style = FromResources<Style>("DialogShadows"),
                Content = formFrame
            };
            var formLayout = new StackLayout { Style = FromResources<Style>("DialogStackLayoutForm") };
            formLayout.Children.Add(formShadows);

            mainLayout.Children.Add(new ScrollView { Content = formLayout });

            // Footer line
            var footerLineLayout = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            footerLineLayout.Children.Add(new BoxView
            {
                Style = FromResources<Style>("BoxViewLine"),
                VerticalOptions = LayoutOptions.EndAndExpand
            });
            mainLayout.Children.Add(footerLineLayout);

            // Footer buttons
            var footerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 500
            };

            var footer = new FlexLayout
            {
                Style = FromResources<Style>("DialogFlexFooter"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            if (isAndroid)
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    footer.Padding = new Thickness(0, 16);
                else if (isPhone)
                    footer.Padding = new Thickness(16);
            }
            else if (isUwp)
            {
                footer.Padding = new Thickness(10, 0, 10, 0);
            }

            var cancelButton = new CustomButton
            {
                Style = FromResources<Style>("DialogsFooterButton")
            };
            cancelButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Secondary);
            cancelButton.SetBinding(Button.CommandProperty, "CloseDialogCommand");
            cancelButton.SetValue(CustomButton.ShowImageProperty, false);
            if (isAndroid)
                cancelButton.Text = "Odustani";
            else if (isUwp)
                cancelButton.Text = "[ESC] Odustani";
            if (isPhone)
                cancelButton.TextColor = FromResources<Color>("UWP_DefaultTextColor");

            var cancelShadows = new Shadows
            {
                Style = FromResources<Style>("DialogShadows"),
                Content = new Frame
                {
                    Style = FromResources<Style>("DialogBorderFrame"),
                    Content = cancelButton
                }
            };
            if (isAndroid)
                cancelShadows.Margin = new Thickness(0);
            footer.Children.Add(cancelShadows);

            var saveButton = new CustomButton
            {
                Style = FromResources<Style>("DialogsFooterButton")
            };
            saveButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Primary);
            saveButton.SetBinding(Button.CommandProperty, "SaveItemCommand");
            saveButton.SetBinding(Button.CommandParameterProperty, "Parameter");
            saveButton.SetValue(CustomButton.ShowImageProperty, false);
            if (isAndroid)
                saveButton.Text = "Spremi";
            else if (isUwp)
                saveButton.Text = "[ENTER] Spremi";
            if (isPhone)
                saveButton.TextColor = Color.White;

            var saveShadows = new Shadows
            {
                Style = FromResources<Style>("DialogShadows"),
                Content = new Frame
                {
                    Style = FromResources<Style>("DialogBorderFrame"),
                    Content = saveButton
                }
            };
            if (isAndroid)
                saveShadows.Margin = new Thickness(0);
            footer.Children.Add(saveShadows);

            footerLayout.Children.Add(footer);
            mainLayout.Children.Add(footerLayout);

            Children.Add(mainLayout);
        }
    }
}
