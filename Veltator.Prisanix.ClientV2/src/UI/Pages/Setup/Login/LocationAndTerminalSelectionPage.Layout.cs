/*
 * Builds the location and terminal selection page in code. It picks header, footer, sizing and
 * placement by platform and idiom, and binds both pickers and all three continue buttons to the
 * autowired view model.
 */
using System;
using System.Windows.Input;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Setup.Login
{
    			[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("UI\\Pages\\Setup\\Login\\LocationAndTerminalSelectionPage.xaml")]
		public partial class LocationAndTerminalSelectionPage : global::Xamarin.Forms.ContentPage
	{
		
		/// <summary>
		/// Resources is replaced before any lookup, so FindResource finds only NotConverter on the
		/// page and otherwise falls back to application resources, returning null when neither has
		/// the key.
		/// </summary>
		private void InitializeComponent() {
			bool isAndroid = Device.RuntimePlatform == Device.Android;
			bool isUwp = Device.RuntimePlatform == Device.UWP;
			bool isPhone = Device.Idiom == TargetIdiom.Phone;
			bool isTablet = Device.Idiom == TargetIdiom.Tablet;

			object FindResource(string key)
			{
				if (Resources != null && Resources.TryGetValue(key, out var value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}

			ICommand CreateGoBackCommand(BindableObject target)
			{
				return ((IMarkupExtension<ICommand>)new GoBackExtension())
					.ProvideValue(new ValueTargetProvider(target, ImageButton.CommandProperty));
			}

			RowDefinitionCollection CreateFieldRows()
			{
				double[] heights = isAndroid
					? new double[] { 30, 40, 20 }
					: isUwp ? new double[] { 24, 32, 16 } : new double[0];
				var rows = new RowDefinitionCollection();
				foreach (var height in heights)
					rows.Add(new RowDefinition { Height = new GridLength(height) });
				return rows;
			}

			Resources = new ResourceDictionary();
			Resources.Add("NotConverter", new NotConverter());
			SetValue(ViewModelLocator.AutowireViewModelProperty, true);

			if (isAndroid || isUwp)
			{
				NavigationPage.SetHasBackButton(this, isAndroid && isTablet);
				NavigationPage.SetHasNavigationBar(this, isAndroid && isTablet);
			}

			// Navigation bar
			var titleLabel = new Label
			{
				Style = (Style)FindResource("NavigationLabel"),
				Text = "Poslovni prostor"
			};
			var titleButton = new CustomButton();
			titleButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Next);
			titleButton.SetBinding(Button.CommandProperty, "NavigateToMasterTerminalCommand");
			titleButton.SetBinding(VisualElement.IsEnabledProperty, "CanContinue");
			titleButton.SetValue(CustomButton.ShowImageProperty, true);
			titleButton.Style = (Style)FindResource("NavigationButton");
			titleButton.Text = "Nastavi";
			var titleView = new StackLayout { Orientation = StackOrientation.Horizontal };
			titleView.Children.Add(titleLabel);
			titleView.Children.Add(titleButton);
			NavigationPage.SetTitleView(this, titleView);

			// Phone header
			var headerBackButton = new ImageButton();
			headerBackButton.Command = CreateGoBackCommand(headerBackButton);
			headerBackButton.Style = (Style)FindResource("Phone_RegistrationBackImgButton");
			var headerLabel = new Label
			{
				Style = (Style)FindResource("RegistrationHeaderLabel"),
				Text = "Poslovni prostor"
			};
			var headerRow = new StackLayout
			{
				Padding = new Thickness(15, 0, 0, 0),
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};
			headerRow.Children.Add(headerBackButton);
			headerRow.Children.Add(headerLabel);
			var headerLine = new BoxView
			{
				Style = (Style)FindResource("BoxViewLine"),
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			var header = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0, 5, 0, 0),
				HeightRequest = 50,
				IsVisible = isPhone,
				Spacing = 0,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(header, 0);
			header.Children.Add(headerRow);
			header.Children.Add(headerLine);

			// Background
			var backgroundImage = new Image
			{
				Source = (ImageSource)FindResource("SetupBackgroundImageSource"),
				Style = (Style)FindResource("SetupBackgroundImage")
			};
			var backgroundBox = new BoxView { Style = (Style)FindResource("RegistrationBoxView") };

			// Back button
			var backButton = new ImageButton();
			backButton.Command = CreateGoBackCommand(backButton);
			backButton.Source = (ImageSource)FindResource("RegistrationBackButtonSource");
			backButton.Style = (Style)FindResource("RegistrationBackButton");

			// Location selection
			var locationLabel = new Label
			{
				Margin = new Thickness(3, 0, 0, 0),
				Text = "Poslovni prostor"
			};
			var locationPicker = new CustomPicker();
			locationPicker.SetBinding(VisualElement.IsEnabledProperty,
				new Binding("Parameter.IsMigration", converter: (IValueConverter)FindResource("NotConverter")));
			locationPicker.ItemDisplayBinding = new Binding("Name");
			locationPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
			locationPicker.SetBinding(Picker.SelectedItemProperty, "SelectedLocation");
			if (isAndroid)
				locationPicker.TitleColor = (Color)FindResource("Droid_DefaultTextColor");
			var locationChangedBehavior = new EventToCommandBehavior();
			locationChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "GetTerminalsCommand");
			locationChangedBehavior.EventName = "SelectedIndexChanged";
			locationPicker.Behaviors.Add(locationChangedBehavior);
			var locationFrame = new Frame
			{
				Style = (Style)FindResource("InputControlFrame"),
				Content = locationPicker
			};
			Grid.SetRow(locationFrame, 1);
			var locationGrid = new Grid
			{
				RowDefinitions = CreateFieldRows(),
				RowSpacing = 0
			};
			locationGrid.Children.Add(locationLabel);
			locationGrid.Children.Add(locationFrame);

			// Terminal selection
			var terminalLabel = new Label
			{
				Margin = new Thickness(3, 0, 0, 0),
				Text = "Prisanix"
			};
			var terminalPicker = new CustomPicker();
			terminalPicker.SetBinding(VisualElement.IsEnabledProperty, "CanSelectTerminal");
			terminalPicker.ItemDisplayBinding = new Binding("Name");
			terminalPicker.SetBinding(Picker.ItemsSourceProperty, "Terminals");
			terminalPicker.SetBinding(Picker.SelectedItemProperty, "SelectedTerminal");
			if (isAndroid)
				terminalPicker.TitleColor = (Color)FindResource("Droid_DefaultTextColor");
			var terminalFrame = new Frame
			{
				Style = (Style)FindResource("InputControlFrame"),
				Content = terminalPicker
			};
			Grid.SetRow(terminalFrame, 1);
			var terminalGrid = new Grid
			{
				RowDefinitions = CreateFieldRows(),
				RowSpacing = 0
			};
			terminalGrid.Children.Add(terminalLabel);
			terminalGrid.Children.Add(terminalFrame);

			// Form
			var continueButton = new CustomButton();
			continueButton.SetBinding(Button.CommandProperty, "NavigateToMasterTerminalCommand");
			continueButton.SetBinding(VisualElement.IsEnabledProperty, "CanContinue");
			continueButton.Style = (Style)FindResource("UWP_RegistrationButton");
			continueButton.Text = "Nastavi";

			var formStack = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(isPhone ? 20 : 0)
			};
			formStack.Children.Add(new Image
			{
				Source = (ImageSource)FindResource("RegistrationFiskalnaLogoSource"),
				Style = (Style)FindResource("RegistrationFiskalnaLogo")
			});
			formStack.Children.Add(new Label
			{
				Style = (Style)FindResource("RegistrationLabelFormTitle"),
				Text = "Odabir poslovnog prostora i blagajne"
			});
			formStack.Children.Add(locationGrid);
			formStack.Children.Add(terminalGrid);
			formStack.Children.Add(continueButton);

			var formScroll = new ScrollView
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				VerticalScrollBarVisibility = ScrollBarVisibility.Never,
				Content = formStack
			};
			if (isAndroid)
			{
				formScroll.HorizontalOptions = isTablet ? LayoutOptions.CenterAndExpand : LayoutOptions.FillAndExpand;
				formScroll.WidthRequest = isTablet ? 400 : 0;
			}
			else if (isUwp)
			{
				formScroll.HorizontalOptions = LayoutOptions.FillAndExpand;
			}

			// Phone footer
			var footerLine = new BoxView
			{
				Margin = new Thickness(0),
				Style = (Style)FindResource("BoxViewLine")
			};
			var footerButton = new CustomButton();
			footerButton.SetBinding(Button.CommandProperty, "NavigateToMasterTerminalCommand");
			footerButton.SetBinding(VisualElement.IsEnabledProperty, "CanContinue");
			footerButton.Style = (Style)FindResource("Phone_RegistracijaButton");
			footerButton.Text = "Nastavi";
			var footer = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				BackgroundColor = (Color)FindResource("Droid_DefaultBackgroundColor"),
				IsVisible = isPhone,
				Spacing = 0,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(footer, isAndroid ? 1 : 0);
			footer.Children.Add(footerLine);
			footer.Children.Add(footerButton);

			var formGrid = new Grid { Style = (Style)FindResource("RegistrationGridForm") };
			if (isAndroid)
			{
				AbsoluteLayout.SetLayoutBounds(formGrid, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(formGrid, AbsoluteLayoutFlags.All);
			}
			else if (isUwp)
			{
				AbsoluteLayout.SetLayoutBounds(formGrid, new Rectangle(0.5, 0.3, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(formGrid, AbsoluteLayoutFlags.PositionProportional);
			}
			formGrid.Children.Add(formScroll);
			formGrid.Children.Add(footer);

			var absoluteLayout = new AbsoluteLayout();
			Grid.SetRow(absoluteLayout, isPhone ? 1 : 0);
			absoluteLayout.Children.Add(backButton);
			absoluteLayout.Children.Add(formGrid);

			var rootGrid = new Grid { Style = (Style)FindResource("RegistrationGridWrapper") };
			rootGrid.Children.Add(header);
			rootGrid.Children.Add(backgroundImage);
			rootGrid.Children.Add(backgroundBox);
			rootGrid.Children.Add(absoluteLayout);

			Content = rootGrid;
		}

		/// <summary>
		/// Answers only IProvideValueTarget requests and returns null for any other service, so
		/// GoBackExtension can see the target button and its Command property.
		/// </summary>
		private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
		{
			public ValueTargetProvider(object targetObject, object targetProperty)
			{
				TargetObject = targetObject;
				TargetProperty = targetProperty;
			}

			public object TargetObject { get; }

			public object TargetProperty { get; }

			public object GetService(Type serviceType)
			{
				return serviceType == typeof(IProvideValueTarget) ? this : null;
			}
		}
	}
}
