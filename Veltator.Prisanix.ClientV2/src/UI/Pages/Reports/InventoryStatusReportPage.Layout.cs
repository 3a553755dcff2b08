/*
 * Builds the inventory status report page in code: a navigation bar above a title, a print button,
 * an empty-list message and a load-on-demand report list, all bound to the autowired view model,
 * with colors and sizes picked per platform.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Prism.Mvvm;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
	public partial class InventoryStatusReportPage : ContentPage
	{
		public InventoryStatusReportPage()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			page = this;
			SetValue(ViewModelLocator.AutowireViewModelProperty, true);

			var converters = new ResourceDictionary
			{
				{ "NotConverter", new NotConverter() }
			};
			Resources.Add(converters);
			Resources.Add("MobileHeader", new DataTemplate(LoadMobileHeaderTemplate));
			Resources.Add("inventoryStatusHeader", new DataTemplate(LoadInventoryStatusHeaderTemplate));

			var rootGrid = new Grid
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			if (Device.RuntimePlatform == Device.Android)
			{
				rootGrid.BackgroundColor = (Color)GetResource("Droid_DefaultBackgroundColor");
			}
			rootGrid.Children.Add(new NavigationBar());

			var contentGrid = new Grid
			{
				Margin = new Thickness(0),
				Padding = new Thickness(15),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0
			};
			Grid.SetRow(contentGrid, 1);
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			if (Device.RuntimePlatform == Device.Android)
			{
				contentGrid.BackgroundColor = (Color)GetResource("Droid_DefaultBackgroundColor");
			}
			else if (Device.RuntimePlatform == Device.UWP)
			{
				contentGrid.BackgroundColor = (Color)GetResource("UWP_DefaultBackgroundColor");
			}

			var topStack = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Spacing = 0
			};
			Grid.SetRow(topStack, 0);

			var titleStack = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};

			var titleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			if (Device.RuntimePlatform == Device.Android)
			{
				titleLabel.FontSize = 18;
				titleLabel.IsVisible = false;
				titleLabel.TextColor = (Color)GetResource("Droid_DefaultTextColor");
			}
			else if (Device.RuntimePlatform == Device.UWP)
			{
				titleLabel.FontSize = 24;
				titleLabel.IsVisible = true;
				titleLabel.TextColor = (Color)GetResource("UWP_AccentTextColor");
			}
			titleLabel.SetBinding(Label.TextProperty, "Parameter.DisplayName");
			titleStack.Children.Add(titleLabel);

			var printButton = new CustomButton
			{
				Margin = new Thickness(0, 5),
				BackgroundColor = (Color)GetResource("Droid_AccentTextColor"),
				Text = "Ispiši izvještaj"
			};
			printButton.SetValue(CustomButton.ButtonTypeProperty, default(CustomButtonType));
			printButton.SetBinding(Button.CommandProperty, "PrintItemCommand");
			if (Device.RuntimePlatform == Device.Android)
			{
				printButton.CornerRadius = 5;
				printButton.HeightRequest = 35;
				printButton.TextColor = Color.White;
			}
			printButton.SetBinding(VisualElement.IsVisibleProperty, "CanPrint");
			titleStack.Children.Add(printButton);
			topStack.Children.Add(titleStack);

			var emptyStack = new StackLayout
			{
				Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 15, 15, 15) : new Thickness(15),
				HorizontalOptions = LayoutOptions.Center
			};
			emptyStack.SetBinding(VisualElement.IsVisibleProperty, "NoItemsOrLoadingError");

			var emptyLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label))
			};
			emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)GetResource("NotConverter")));
			emptyLabel.SetBinding(Label.TextProperty, "EmptyListMessage");
			if (Device.RuntimePlatform == Device.Android)
			{
				emptyLabel.TextColor = (Color)GetResource("Droid_DefaultTextColor");
			}
			else if (Device.RuntimePlatform == Device.UWP)
			{
				emptyLabel.TextColor = (Color)GetResource("UWP_DefaultTextColor");
			}
			emptyStack.Children.Add(emptyLabel);
			topStack.Children.Add(emptyStack);
			contentGrid.Children.Add(topStack);

			var listGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(listGrid, 1);
			listGrid.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
			listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var listView = new RadListView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeaderTemplate = (DataTemplate)GetResource(Device.Idiom == TargetIdiom.Phone ? "MobileHeader" : "inventoryStatusHeader")
			};
			Grid.SetRow(listView, 0);
			listView.SetBinding(RadListView.IsLoadOnDemandActiveProperty, "IsBusy");
			listView.SetValue(RadListView.IsLoadOnDemandEnabledProperty, true);
			listView.SetBinding(RadListView.ItemsSourceProperty, "ReportItems");
			listView.SetBinding(RadListView.LoadOnDemandBufferItemsCountProperty, "PageSize");
			listView.SetValue(RadListView.LoadOnDemandModeProperty, LoadOnDemandMode.Automatic);
			listView.SetValue(RadListView.SelectionModeProperty, Telerik.XamarinForms.DataControls.ListView.SelectionMode.None);
			listView.SetValue(RadListView.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Always);

			var loadOnDemandCommand = new ListViewUserCommand
			{
				Id = CommandId.LoadOnDemand
			};
			loadOnDemandCommand.SetBinding(ListViewUserCommand.CommandProperty, "LoadItemsCommand");
			listView.Commands.Add(loadOnDemandCommand);

			var itemStyle = new ListViewItemStyle();
			itemStyle.SetValue(ItemStyle.BorderColorProperty, Color.FromRgb(224, 224, 224));
			itemStyle.SetValue(ItemStyle.BorderLocationProperty, Location.Top);
			itemStyle.SetValue(ItemStyle.BorderWidthProperty, 1d);
			listView.SetValue(RadListView.ItemStyleProperty, itemStyle);

			listView.SetValue(RadListView.ItemTemplateProperty, new DataTemplate(LoadItemTemplate));

			listGrid.Children.Add(listView);
			contentGrid.Children.Add(listGrid);
			rootGrid.Children.Add(contentGrid);

			Content = rootGrid;
		}

		private object GetResource(string key)
		{
			// Keys added to this page's own resources are found first. Any other key falls back to
			// the application resources.
			return Resources.TryGetValue(key, out object value) ? value : Application.Current.Resources[key];
		}
	}
}
