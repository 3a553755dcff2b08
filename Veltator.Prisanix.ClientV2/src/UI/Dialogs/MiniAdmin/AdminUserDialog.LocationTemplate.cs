/*
 * Builds the dialog's controls at runtime and supplies the row template for its location list.
 * Each row pairs a checkbox, two-way bound to the item's IsSelected, with a name label whose tap
 * runs the dialog's ToggleLocationCheckedCommand.
 */
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
	public partial class AdminUserDialog : AbsoluteLayout, IDialogAware
	{
		private void __InitComponentRuntime()
		{
			// The XAML must load first, because the name lookups below only find elements already
			// in the tree.
			this.LoadFromXaml(typeof(AdminUserDialog));
			page = this.FindByName<AbsoluteLayout>("page");
			ceUserName = this.FindByName<Renderers.CustomEntry>("ceUserName");
			chkIsActive = this.FindByName<CheckBox>("chkIsActive");
			chkIsAdmin = this.FindByName<CheckBox>("chkIsAdmin");
			ccvSelectedLocations = this.FindByName<Renderers.CustomCollectionView>("ccvSelectedLocations");
		}

		private DataTemplate CreateSelectedLocationTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(30) },
						new ColumnDefinition { Width = GridLength.Star }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(40) }
					}
				};

				var checkBox = new CheckBox
				{
					VerticalOptions = LayoutOptions.Center
				};
				checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
				checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSelectionEnabled"));
				grid.Children.Add(checkBox);

				var label = new Label
				{
					HorizontalOptions = LayoutOptions.StartAndExpand,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalTextAlignment = TextAlignment.Center,
					Style = FindStyle("DialogCheckboxLabel")
				};
				// The checkbox keeps the default column 0, the fixed 30-unit column, and the label
				// fills the remaining star column.
				Grid.SetColumn(label, 1);
				label.SetBinding(Label.TextProperty, new Binding("Name"));

				var tapGesture = new TapGestureRecognizer();
				// A row's BindingContext is its location item, so the command is read from page's
				// context instead; page must already be assigned when rows are created.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ToggleLocationCheckedCommand", source: page));
				// "." passes the row's own item as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				label.GestureRecognizers.Add(tapGesture);
				grid.Children.Add(label);

				return grid;
			});
		}

		private Style FindStyle(string key)
		{
			// A key found here shadows the application-level one; a non-Style value becomes null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
	}
}
