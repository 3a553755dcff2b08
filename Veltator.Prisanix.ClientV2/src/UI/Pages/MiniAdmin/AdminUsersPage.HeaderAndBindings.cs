/*
 * Supplies the static getters, setter and change-source lookups that bind AdminUsersPage controls
 * to AdminUsersPageViewModel, plus the header template for its user list. Each getter returns a
 * pair holding the value and a flag that is true only when the whole path resolved. A null view
 * model, or a null Parameter for the display name, yields the default pair instead. Each
 * ChangedSource method returns the object that owns the named property. The nested template
 * classes hold the parent values and page, and FindStyle searches those parent values for header
 * styles.
 */
using Veltator.Prisanix.ClientV2.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin {
    public partial class AdminUsersPage : ContentPage
    {
	/// <summary>
	/// Reads Parameter.DisplayName after casting Parameter to AdminPage, so a Parameter of another
	/// type throws. A null view model or Parameter gives (null, false), which lets a caller tell an
	/// unresolved path from a null name.
	/// </summary>
	static System.ValueTuple<string, bool> GetParameterDisplayName (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		object context123;
		if ((xamlItem != null)) {
			context123 = ((object)(((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem)).Parameter));
			if ((context123 != null))
				return new System.ValueTuple<string, bool>((((Veltator.Prisanix.ClientV2.Models.AdminPage)(context123)).DisplayName), true);
		}
		return default(System.ValueTuple<string, bool>);
	}
	
	/// <summary>
	/// Writes the name through the same path. When the view model or its Parameter is null, the
	/// value is dropped without an error.
	/// </summary>
	static void SetParameterDisplayName (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem, string value)
	{
		object context123;
		if ((xamlItem != null)) {
			context123 = ((object)(((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem)).Parameter));
			if ((context123 != null)) {
				((Veltator.Prisanix.ClientV2.Models.AdminPage)(context123)).DisplayName = (string)value;
				return;
			}
		}
	}
	
	static object ParameterChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(xamlItem));
	}
	
	/// <summary>
	/// Returns Parameter rather than the view model, because DisplayName lives on that nested
	/// object.
	/// </summary>
	static object DisplayNameChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem)).Parameter));
	}
	
	/// <summary>
	/// Gives (false, false) for a null view model, otherwise (NoItemsOrLoadingError, true). The
	/// getters for EmptyListMessage, HasItems and AdminItems below follow the same pattern.
	/// </summary>
	static System.ValueTuple<bool, bool> GetNoItemsOrLoadingError (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel context124;
		if ((xamlItem != null)) {
			context124 = ((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem));
				return new System.ValueTuple<bool, bool>((context124.NoItemsOrLoadingError), true);
		}
		return default(System.ValueTuple<bool, bool>);
	}
	
	static object NoItemsOrLoadingErrorChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(xamlItem));
	}
	
	static System.ValueTuple<string, bool> GetEmptyListMessage (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel context124;
		if ((xamlItem != null)) {
			context124 = ((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem));
				return new System.ValueTuple<string, bool>((context124.EmptyListMessage), true);
		}
		return default(System.ValueTuple<string, bool>);
	}
	
	static object EmptyListMessageChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(xamlItem));
	}
	
	static System.ValueTuple<bool, bool> GetHasItems (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel context124;
		if ((xamlItem != null)) {
			context124 = ((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem));
				return new System.ValueTuple<bool, bool>((context124.HasItems), true);
		}
		return default(System.ValueTuple<bool, bool>);
	}
	
	static object HasItemsChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(xamlItem));
	}
	
	/// <summary>
	/// Returns the collection reference itself, not a copy.
	/// </summary>
	static System.ValueTuple<System.Collections.ObjectModel.ObservableCollection<Veltator.Prisanix.ClientV2.Models.UserWithLocationsModel>, bool> GetAdminItems (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel context124;
		if ((xamlItem != null)) {
			context124 = ((Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel)(xamlItem));
				return new System.ValueTuple<System.Collections.ObjectModel.ObservableCollection<Veltator.Prisanix.ClientV2.Models.UserWithLocationsModel>, bool>((context124.AdminItems), true);
		}
		return default(System.ValueTuple<System.Collections.ObjectModel.ObservableCollection<Veltator.Prisanix.ClientV2.Models.UserWithLocationsModel>, bool>);
	}
	
	static object AdminItemsChangedSource (Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin.AdminUsersPageViewModel xamlItem)
	{
		return ((object)(xamlItem));
	}
	
	private sealed class UsersHeaderTemplate
	{
		/// <summary>
		/// FindStyle searches these values; when this is null it goes straight to application
		/// resources.
		/// </summary>
		internal object[] parentValues;
		internal AdminUsersPage root;

		public UsersHeaderTemplate ()
		{
		}
		
		/// <summary>
		/// Builds a two-row grid. Row 0 is 38 units high, with a star column for the name label and
		/// a 40-unit column for the right-aligned, empty actions label. Row 1 is a 2-unit
		/// separator. Each call creates new controls.
		/// </summary>
		internal object LoadDataTemplate ()
		{
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength (40) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength (38) },
					new RowDefinition { Height = new GridLength (2) }
				}
			};

			var nameLabel = new Label
			{
				Margin = new Thickness (15, 0, 0, 0),
				Padding = new Thickness (0),
				Style = FindStyle ("ReportHeaderLabel"),
				Text = "Ime i prezime"
			};
			Grid.SetColumn (nameLabel, 0);
			grid.Children.Add (nameLabel);

			var actionsLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.End,
				Style = FindStyle ("ReportHeaderLabel"),
				Text = ""
			};
			Grid.SetColumn (actionsLabel, 1);
			grid.Children.Add (actionsLabel);

			var separator = new BoxView
			{
				BackgroundColor = Color.LightGray,
				HeightRequest = 2
			};
			Grid.SetRow (separator, 1);
			// The span of 2 stretches the separator under both columns; without it, only the name
			// column would be underlined.
			Grid.SetColumnSpan (separator, 2);
			grid.Children.Add (separator);

			return grid;
		}

		/// <summary>
		/// Checks parentValues in order and returns the first VisualElement resource matching key.
		/// If none matches, it falls back to application resources, then to null. A match that is
		/// not a Style throws on the cast.
		/// </summary>
		Style FindStyle (string key)
		{
			if (parentValues != null) {
				foreach (var parent in parentValues) {
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue (key, out var value))
						return (Style)value;
				}
			}
			if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out var appValue))
				return (Style)appValue;
			return null;
		}
	}
	
	private sealed partial class UserItemTemplate
	{
		/// <summary>
		/// Plays the same role as the header template's fields.
		/// </summary>
		internal object[] parentValues;
		internal AdminUsersPage root;

		public UserItemTemplate ()
		{
		}
	}
}
}
