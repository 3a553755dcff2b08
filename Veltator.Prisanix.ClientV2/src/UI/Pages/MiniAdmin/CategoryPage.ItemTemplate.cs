/*
 * Builds in code the row template for a list of items: a grid cell with name, tax group and
 * location labels plus an edit image button, laid out differently on phones and per platform.
 * Tapping the row or the button runs the EditItemCommand from the BindingContext of the object
 * named "page", passing the row's own item as the parameter. Two helpers resolve that named object
 * and the label style by walking parentValues; the style lookup falls back to application
 * resources, and both throw KeyNotFoundException when nothing matches.
 */
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
	public partial class CategoryPage : ContentPage
	{
		private sealed partial class ItemTemplateLoader
		{
			internal object LoadDataTemplate()
			{
				bool isPhone = Device.Idiom == TargetIdiom.Phone;
				bool isAndroid = Device.RuntimePlatform == Device.Android;
				bool isUwp = Device.RuntimePlatform == Device.UWP;

				var cell = new ListViewTemplateCell();
				NameScope.SetNameScope(cell, new NameScope());

				var grid = new Grid();

				var columns = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				};
				// Phones get three columns (1*, 1*, 40: name, tax group, button); other idioms get
				// four (1*, 1*, 1*, 40) so the location label has its own column.
				if (!isPhone)
				{
					columns.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				}
				columns.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });
				grid.ColumnDefinitions = columns;

				// A fixed row height is set only on Android (50) and UWP (40); on other platforms
				// no row is defined, so the row sizes to its content.
				if (isAndroid || isUwp)
				{
					grid.RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition { Height = new GridLength(isAndroid ? 50 : 40, GridUnitType.Absolute) }
					};
				}

				// Resolved once per template load, before any control is built; if no parent scope
				// knows "page", this throws and no cell is returned.
				object page = FindReference("page");

				var tapGesture = new TapGestureRecognizer();
				// The source is the page, so the command is found on the page's BindingContext
				// rather than the row's, while "." hands over the row item itself.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditItemCommand", source: page));
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				grid.GestureRecognizers.Add(tapGesture);

				var nameLabel = new Label();
				nameLabel.SetValue(Grid.ColumnProperty, 0);
				nameLabel.SetValue(View.MarginProperty, new Thickness(15d, 0d, 0d, 0d));
				nameLabel.SetValue(Label.PaddingProperty, new Thickness(0d));
				nameLabel.Style = (Style)FindResource("ReportLabel");
				nameLabel.SetBinding(Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				var taxGroupLabel = new Label();
				taxGroupLabel.SetValue(Grid.ColumnProperty, 1);
				taxGroupLabel.Style = (Style)FindResource("ReportLabel");
				taxGroupLabel.SetBinding(Label.TextProperty, "TaxGroupName");
				grid.Children.Add(taxGroupLabel);

				var locationLabel = new Label();
				locationLabel.SetValue(Grid.ColumnProperty, 2);
				// On phones this label is still placed in column 2 but hidden, and the edit button
				// takes column 2 there, so the two share that column.
				locationLabel.IsVisible = !isPhone;
				locationLabel.Style = (Style)FindResource("ReportLabel");
				locationLabel.SetBinding(Label.TextProperty, "LocationName");
				grid.Children.Add(locationLabel);

				var editButton = new ImageButton();
				editButton.SetValue(Grid.ColumnProperty, isPhone ? 2 : 3);
				editButton.SetValue(ImageButton.PaddingProperty, new Thickness(10d));
				editButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
				editButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
				editButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
				editButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
				editButton.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
				editButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.EditItemCommand", source: page));
				editButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
				editButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
				// Only Android and UWP get an image source; on any other platform the button is
				// added without one.
				if (isAndroid)
				{
					editButton.Source = ImageSource.FromFile("editPhone.xml");
				}
				else if (isUwp)
				{
					editButton.Source = ImageSource.FromFile("Assets/edit_gray.png");
				}
				grid.Children.Add(editButton);

				cell.View = grid;
				return cell;
			}

			private object FindReference(string name)
			{
				// The first parent whose name scope holds the name wins, in the order parentValues
				// yields them; parents that are not BindableObject or have no scope are skipped.
				foreach (object parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						object found = NameScope.GetNameScope(bindable)?.FindByName(name);
						if (found != null)
						{
							return found;
						}
					}
				}
				throw new KeyNotFoundException("Can not find the object referenced by `" + name + "`");
			}

			private object FindResource(string key)
			{
				foreach (object parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
					{
						return value;
					}
				}
				// Application resources are the last fallback and are skipped when
				// Application.Current is null.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
				{
					return appValue;
				}
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
