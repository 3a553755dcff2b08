/*
 * Builds the VAT warning page in code: page resources, a title view for tablet and UWP, a phone
 * header and footer, and a form whose two messages switch on Parameter.Company.IsTaxPayer. Every
 * continue button binds NavigateNextCommand on the autowired view model.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.RegistrationAndSetup
{
	public partial class PdvWarningPage : ContentPage
	{
		private StackLayout stacklayoutHelperText;

		/// <summary>
		/// Page-level resources win; otherwise falls back to application resources, whose indexer
		/// throws when the key is missing everywhere.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Phone shows its own header and footer; UWP and tablet use the title view instead.
		/// </summary>
		private void InitializeComponent()
		{
			bool isUwp = Device.RuntimePlatform == Device.UWP;
			bool isPhone = Device.Idiom == TargetIdiom.Phone;
			bool isTablet = Device.Idiom == TargetIdiom.Tablet;

			Resources = new ResourceDictionary();
			Resources.Add("HasValueConverter", new HasValueConverter());
			Resources.Add("NotConverter", new NotConverter());

			SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
			NavigationPage.SetHasBackButton(this, !isUwp && isTablet);
			NavigationPage.SetHasNavigationBar(this, !isUwp && isTablet);

			// Title view
			var titleView = new StackLayout { Orientation = StackOrientation.Horizontal };
			var titleLabel = new Label
			{
				Style = (Style)FindResource("NavigationLabel"),
				Text = "Upozorenje"
			};
			titleView.Children.Add(titleLabel);
			var titleNextButton = new CustomButton();
			titleNextButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Next);
			titleNextButton.SetBinding(Button.CommandProperty, "NavigateNextCommand");
			titleNextButton.SetValue(CustomButton.ShowImageProperty, true);
			titleNextButton.Style = (Style)FindResource("NavigationButton");
			titleNextButton.Text = "Nastavi";
			titleView.Children.Add(titleNextButton);
			NavigationPage.SetTitleView(this, titleView);

			var wrapperGrid = new Grid { Style = (Style)FindResource("RegistrationGridWrapper") };

			// Phone header
			var phoneHeader = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0, 5, 0, 0),
				HeightRequest = 50,
				IsVisible = isPhone,
				Spacing = 0,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(phoneHeader, 0);
			var phoneHeaderRow = new StackLayout
			{
				Padding = new Thickness(15, 0, 0, 0),
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};
			var phoneBackButton = new ImageButton
			{
				Command = new Prism.Navigation.Xaml.GoBackExtension { SourcePage = this },
				Style = (Style)FindResource("Phone_RegistrationBackImgButton")
			};
			phoneHeaderRow.Children.Add(phoneBackButton);
			var phoneHeaderLabel = new Label
			{
				Style = (Style)FindResource("RegistrationHeaderLabel"),
				Text = "Upozorenje"
			};
			phoneHeaderRow.Children.Add(phoneHeaderLabel);
			phoneHeader.Children.Add(phoneHeaderRow);
			var phoneHeaderLine = new BoxView
			{
				Style = (Style)FindResource("BoxViewLine"),
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			phoneHeader.Children.Add(phoneHeaderLine);
			wrapperGrid.Children.Add(phoneHeader);

			// Background
			var backgroundImage = new Image
			{
				Source = (ImageSource)FindResource("SetupBackgroundImageSource"),
				Style = (Style)FindResource("SetupBackgroundImage")
			};
			wrapperGrid.Children.Add(backgroundImage);
			var backgroundBox = new BoxView { Style = (Style)FindResource("RegistrationBoxView") };
			wrapperGrid.Children.Add(backgroundBox);

			var absoluteLayout = new AbsoluteLayout();
			Grid.SetRow(absoluteLayout, isPhone ? 1 : 0);

			var backButton = new ImageButton
			{
				Command = new Prism.Navigation.Xaml.GoBackExtension { SourcePage = this },
				Source = (ImageSource)FindResource("RegistrationBackButtonSource"),
				Style = (Style)FindResource("RegistrationBackButton")
			};
			absoluteLayout.Children.Add(backButton);

			// Form
			var formGrid = new Grid { Style = (Style)FindResource("RegistrationGridForm") };

			var formScrollView = new ScrollView
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				HorizontalOptions = isUwp
					? LayoutOptions.FillAndExpand
					: (isTablet ? LayoutOptions.Center : LayoutOptions.FillAndExpand),
				VerticalScrollBarVisibility = ScrollBarVisibility.Never
			};
			if (!isUwp)
				formScrollView.WidthRequest = isTablet ? 400 : 0;

			var formContent = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = isUwp ? new Thickness(0) : new Thickness(20)
			};

			var warningTitleLayout = new StackLayout
			{
				Padding = new Thickness(10),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var warningTitleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = isUwp ? 50 : 35,
				HorizontalOptions = LayoutOptions.Center,
				Text = "UPOZORENJE",
				TextColor = (Color)FindResource(isUwp ? "UWP_AccentTextColor" : "Droid_AccentTextColor")
			};
			warningTitleLayout.Children.Add(warningTitleLabel);
			formContent.Children.Add(warningTitleLayout);

			var warningImage = new Image
			{
				Margin = isUwp ? new Thickness(0, 75) : new Thickness(0, 60),
				HorizontalOptions = LayoutOptions.Center,
				Source = ImageSource.FromFile(isUwp ? "Assets/warning.png" : "pdvwarningphone.xml")
			};
			formContent.Children.Add(warningImage);

			// Tax payer message
			var taxPayerLayout = new StackLayout();
			taxPayerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Parameter.Company.IsTaxPayer") { TargetNullValue = false });
			var taxPayerFirstLabel = new Label
			{
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Odabrali ste da je tvrtka",
				TextColor = (Color)FindResource("Droid_DefaultTextColor")
			};
			taxPayerLayout.Children.Add(taxPayerFirstLabel);
			var taxPayerSecondLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "u sustavu PDV-a",
				TextColor = (Color)FindResource("Droid_DefaultTextColor"),
				TextTransform = isUwp ? TextTransform.Uppercase : TextTransform.None
			};
			taxPayerLayout.Children.Add(taxPayerSecondLabel);
			formContent.Children.Add(taxPayerLayout);

			// Non tax payer message
			var nonTaxPayerLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
			nonTaxPayerLayout.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Parameter.Company.IsTaxPayer", converter: (IValueConverter)FindResource("NotConverter")));
			var nonTaxPayerFirstLabel = new Label
			{
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Odabrali ste da tvrtka",
				TextColor = (Color)FindResource("Droid_DefaultTextColor")
			};
			nonTaxPayerLayout.Children.Add(nonTaxPayerFirstLabel);
			var nonTaxPayerSecondLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "nije obveznik PDV-a",
				TextColor = (Color)FindResource("Droid_DefaultTextColor"),
				TextTransform = isUwp ? TextTransform.Uppercase : TextTransform.None
			};
			nonTaxPayerLayout.Children.Add(nonTaxPayerSecondLabel);
			formContent.Children.Add(nonTaxPayerLayout);

			var confirmButton = new CustomButton();
			if (isUwp)
				confirmButton.Margin = new Thickness(0, 0, 0, 5);
			confirmButton.SetBinding(Button.CommandProperty, "NavigateNextCommand");
			confirmButton.ImageSource = ImageSource.FromFile("Assets/pdvSuccess.png");
			confirmButton.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
			confirmButton.Style = (Style)FindResource("UWP_RegistrationButton");
			confirmButton.Text = "U redu";
			formContent.Children.Add(confirmButton);

			formScrollView.Content = formContent;
			formGrid.Children.Add(formScrollView);

			// Phone footer
			var phoneFooter = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				BackgroundColor = (Color)FindResource("Droid_DefaultBackgroundColor"),
				IsVisible = isPhone,
				Spacing = 0,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(phoneFooter, isPhone ? 1 : 0);
			var phoneFooterLine = new BoxView
			{
				Margin = new Thickness(0),
				Style = (Style)FindResource("BoxViewLine")
			};
			phoneFooter.Children.Add(phoneFooterLine);
			var phoneNextButton = new CustomButton();
			phoneNextButton.SetBinding(Button.CommandProperty, "NavigateNextCommand");
			phoneNextButton.Style = (Style)FindResource("Phone_RegistracijaButton");
			phoneNextButton.Text = "Nastavi";
			phoneFooter.Children.Add(phoneNextButton);
			formGrid.Children.Add(phoneFooter);

			absoluteLayout.Children.Add(formGrid);

			// Helper text
			var helperTextLayout = new StackLayout { Style = (Style)FindResource("RegistrationHelperTextStacklayout") };
			var helperTextGrid = new Grid();
			var helperTextFrame = new Frame { Style = (Style)FindResource("RegistrationHelperTextFrame") };
			helperTextGrid.Children.Add(helperTextFrame);
			var helperTextTitle = new Label
			{
				Style = (Style)FindResource("RegistrationHelperTextTitleLabel"),
				Text = "TVRTKA U SUSTAVU PDV-a"
			};
			helperTextGrid.Children.Add(helperTextTitle);
			var helperTextScrollView = new ScrollView { Style = (Style)FindResource("RegistrationHelperTextScrollView") };
			var helperTextLabel = new Label
			{
				Style = (Style)FindResource("RegistrationHelperTextLabel"),
				Text = "Nalazi li se Vaša tvrtka/obrt u sustavu PDV-a?\n\nMolimo odaberite ispravnu opciju. Kasa.example i Primjer d.o.o. kao proizvođač rješenja za fiskalizaciju ne smatraju se odgovornima za probleme koji mogu nastati u slučaju pogrešnog odabira."
			};
			helperTextScrollView.Content = helperTextLabel;
			helperTextGrid.Children.Add(helperTextScrollView);
			helperTextLayout.Children.Add(helperTextGrid);
			absoluteLayout.Children.Add(helperTextLayout);
			stacklayoutHelperText = helperTextLayout;

			wrapperGrid.Children.Add(absoluteLayout);

			Content = wrapperGrid;
		}
	}
}
