/*
 * Builds, in code, the view cell for each item in the terminal page's quick side menu: a
 * two-column grid holding an icon, a red notification badge laid over that icon, and a text label.
 * The owning TerminalPage is taken from parentValues and serves both as a binding source and as
 * the place where styles and converters are looked up through FindResource, which checks the
 * page's own resources before the application-wide ones.
 */
using FFImageLoading.Forms;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using System.Linq;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal {
	public partial class TerminalPage : ContentPage {
		private sealed partial class QuickMenuItemTemplate {
			internal object LoadDataTemplate() {
				TerminalPage page = parentValues.OfType<TerminalPage>().FirstOrDefault();

				CachedImage cachedimage = new CachedImage();
				Grid.SetColumn(cachedimage, 0);
				// The tooltip shows only while the side menu is collapsed, because NotConverter
				// negates IsSideMenuExpanded. The binding reads from the page's BindingContext,
				// not from the item's.
				cachedimage.SetBinding(ToolTipEffect.IsVisibleProperty, new Binding("BindingContext.IsSideMenuExpanded", BindingMode.TwoWay, (IValueConverter)FindResource(page, "NotConverter"), source: page));
				cachedimage.SetValue(ToolTipEffect.PositionProperty, ToolTipPosition.Top);
				cachedimage.SetBinding(ToolTipEffect.TextProperty, new Binding("ToolTip"));
				cachedimage.SetBinding(CachedImage.SourceProperty, new Binding("ImageSource"));
				cachedimage.Style = (Style)FindResource(page, "TerminalPageSideMenuImage");

				Label countLabel = new Label {
					Margin = new Thickness(0, -1, 0, 0),
					FontAttributes = FontAttributes.Bold,
					FontSize = 11,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				countLabel.SetBinding(Label.TextProperty, new Binding("NotificationCount", BindingMode.TwoWay));
				countLabel.TextColor = (Color)FindResource(page, "UWP_DefaultBackgroundColor");

				Frame badge = new Frame {
					Margin = new Thickness(0, 2, 5, 0),
					Padding = new Thickness(0),
					BackgroundColor = Color.Red,
					CornerRadius = 8f,
					HeightRequest = 14,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					Content = countLabel
				};
				// The badge shares column 0 with the image, and its End and Start options pin it
				// to the icon's top-right corner. Since it is added after the image, it draws on
				// top.
				Grid.SetColumn(badge, 0);
				badge.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowNotificationCircle"));

				Label textLabel = new Label();
				Grid.SetColumn(textLabel, 1);
				textLabel.Style = (Style)FindResource(page, "TerminalPageSideMenuLabel");
				textLabel.SetBinding(Label.TextProperty, new Binding("Text"));
				textLabel.SetBinding(Label.TextColorProperty, new Binding("Helper_EmptyString"));

				Grid grid = new Grid {
					Padding = new Thickness(0, 5),
					ColumnDefinitions = new ColumnDefinitionCollection {
						new ColumnDefinition { Width = new GridLength(50) },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};
				grid.Children.Add(cachedimage);
				grid.Children.Add(badge);
				grid.Children.Add(textLabel);

				ViewCell viewcell = new ViewCell();
				viewcell.View = grid;
				return viewcell;
			}

			/// <summary>
			/// If page is null or does not hold the key, the lookup falls back to
			/// Application.Current.Resources, whose indexer throws when the key is missing there
			/// too.
			/// </summary>
			private static object FindResource(TerminalPage page, string key) {
				if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out object value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
