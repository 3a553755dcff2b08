/*
 * Builds a residence-tax dialog whose two numeric inputs share one control template built in code,
 * and whose typed start and end dates are pushed into the bound view model. The constructor hands
 * the template loader the dialog itself, so resource keys are looked up in the dialog's resources
 * before the application's. Each time the template is applied, the loader builds a fresh
 * three-column grid: a decrease button, a hidden entry and a label both bound to the control's
 * Value, and an increase button. Per-platform values are chosen when the grid is built. The
 * text-changed handler parses each date edit and at once asks the view model to apply it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.NumericInput;
namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
	public partial class ResidenceTaxDialog: AbsoluteLayout
	{
		public ResidenceTaxDialog()
		{
			InitializeComponent();
			// ControlTemplate calls LoadDataTemplate each time it creates content, so both inputs
			// share the template but each gets its own grid. Passing this lets Resource find keys
			// defined in the dialog before falling back to the application dictionary.
			var numericInputTemplate = new ControlTemplate(new NumericInputTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate);
			adultsInput.ControlTemplate = numericInputTemplate;
			childrenInput.ControlTemplate = numericInputTemplate;
		}

		/// <summary>
		/// On UWP the dates are typed where other platforms pick them, and the view model reads the
		/// text back when it applies: a valid text is the date at once (the message and the errors
		/// follow it), any other text no date.
		/// </summary>
		private void date_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Text changes that arrive before a view model with a Parameter is bound are dropped,
			// not queued.
			var viewModel = BindingContext as ResidenceTaxDialogViewModel;
			if (viewModel?.Parameter == null)
				return;
			// Text must match one of the allowed formats exactly, read with the current culture.
			// Partial, empty or otherwise unmatched text gives null, which clears the date instead
			// of keeping the last valid one.
			DateTime? date = DateTime.TryParseExact(e.NewTextValue, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out var typed) ? typed : (DateTime?)null;
			// Any sender other than startDate is treated as the end date field.
			if (sender == startDate)
				viewModel.Parameter.StartDate = date;
			else
				viewModel.Parameter.EndDate = date;
			// Runs on every edit, valid or not, so a cleared date is applied as well.
			viewModel.DatePickerAcceptCancelCommand.Execute();
		}

		private sealed partial class NumericInputTemplateLoader: object
		{
			/// <summary>
			/// Lookup sources for Resource, searched in array order; null means only the
			/// application resources are used.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				NameScope nameScope = new NameScope();
				// The name scope on the root lets the control find the entry by the name
				// PART_Entry.
				NameScope.SetNameScope(grid, nameScope);

				NumericInputEntry entry = new NumericInputEntry();
				((INameScope)nameScope).RegisterName("PART_Entry", entry);
				if (entry.StyleId == null)
					entry.StyleId = "PART_Entry";

				ResourceDictionary resources = new ResourceDictionary();

				// Buttons pick this style up through StyleClass, not by type, so the name must
				// match the button StyleClass lists below.
				Style buttonStyle = new Style(typeof(NumericInputButton)) { Class = "DefaultNumericInputButtonStyle" };
				OnPlatform<int> borderRadius = new OnPlatform<int>();
				borderRadius.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = 10 });
				borderRadius.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = 16 });
				borderRadius.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = 10 });
				// The cast resolves the OnPlatform for the running platform: 10 on iOS and
				// Android, 16 on UWP.
				buttonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = (int)borderRadius });
				buttonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.FromHex("#aaa") });
				buttonStyle.Setters.Add(new Setter { Property = RadButton.BorderThicknessProperty, Value = new Thickness(1) });
				buttonStyle.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = ForPlatform(Color.White, Resource("UWP_DefaultTextColor"), Button.TextColorProperty.DefaultValue)
				});
				buttonStyle.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = ForPlatform(Resource("Droid_AccentTextColor"), Color.Transparent, VisualElement.BackgroundColorProperty.DefaultValue)
				});
				buttonStyle.Setters.Add(new Setter { Property = RadButton.VerticalContentAlignmentProperty, Value = TextAlignment.Center });
				buttonStyle.Setters.Add(new Setter { Property = RadButton.HorizontalContentAlignmentProperty, Value = TextAlignment.Center });
				buttonStyle.Setters.Add(new Setter
				{
					Property = Button.PaddingProperty,
					Value = ForPlatform(new Thickness(0, -3, 0, 0), new Thickness(0, -5, 0, 0), Button.PaddingProperty.DefaultValue)
				});
				buttonStyle.Setters.Add(new Setter
				{
					Property = Button.FontSizeProperty,
					Value = ForPlatform(30d, 20d, Button.FontSizeProperty.DefaultValue)
				});
				resources.Add(buttonStyle);

				Style entryStyle = new Style(typeof(NumericInputEntry)) { Class = "DefaultNumericInputEntryStyle" };
				// The entry stays bound two-way to Value but is hidden, and the label in the same
				// column shows the number instead.
				entryStyle.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
				entryStyle.Setters.Add(new Setter { Property = RadEntry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
				entryStyle.Setters.Add(new Setter { Property = RadEntry.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
				entryStyle.Setters.Add(new Setter { Property = RadEntry.PaddingProperty, Value = new Thickness(0, 0, 0, 0) });
				entryStyle.Setters.Add(new Setter { Property = RadEntry.KeyboardProperty, Value = Keyboard.Numeric });
				OnPlatform<Thickness> borderThickness = new OnPlatform<Thickness> { Default = new Thickness(2) };
				borderThickness.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new Thickness(0) });
				borderThickness.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(2) });
				borderThickness.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = new Thickness(2) });
				BorderStyle borderStyle = new BorderStyle();
				// Android gets no border, iOS and UWP 2. The border colour below comes from the
				// UWP key on every platform.
				borderStyle.SetValue(BorderStyle.BorderThicknessProperty, (Thickness)borderThickness);
				borderStyle.SetValue(BorderStyle.BorderColorProperty, (Color)Resource("UWP_AccentBackgroundColor"));
				entryStyle.Setters.Add(new Setter { Property = RadEntry.BorderStyleProperty, Value = borderStyle });
				resources.Add(entryStyle);

				Style labelStyle = new Style(typeof(Label)) { Class = "NumericInputLabelStyle" };
				labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
				labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
				labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
				labelStyle.Setters.Add(new Setter
				{
					Property = Label.TextColorProperty,
					Value = ForPlatform(Resource("Droid_DefaultTextColor"), Resource("UWP_DefaultTextColor"), Label.TextColorProperty.DefaultValue)
				});
				labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Resource("UWP_DefaultBackgroundColor") });
				resources.Add(labelStyle);

				// These casts unbox, so each resource must be stored as a double, not an int or
				// string, or an InvalidCastException is thrown.
				grid.ColumnSpacing = (double)Resource("Spacing");
				grid.HeightRequest = (double)Resource("Height");
				grid.MinimumHeightRequest = (double)Resource("MinimumHeight");
				grid.Resources = resources;

				// Platforms other than Android and UWP keep the property's default width in all
				// three columns.
				object defaultWidth = ColumnDefinition.WidthProperty.DefaultValue;
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = (GridLength)ForPlatform(ToGridLength(Resource("ButtonWidthDroid")), ToGridLength(Resource("ButtonWidthUwp")), defaultWidth)
				});
				// On Android the value column takes the remaining space between two fixed button
				// columns. On UWP all three columns share the UWP button width.
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = (GridLength)ForPlatform(GridLength.Star, ToGridLength(Resource("ButtonWidthUwp")), defaultWidth)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = (GridLength)ForPlatform(ToGridLength(Resource("ButtonWidthDroid")), ToGridLength(Resource("ButtonWidthUwp")), defaultWidth)
				});

				NumericInputButton decreaseButton = new NumericInputButton
				{
					AutomationId = "NumericDecreaseButton",
					StyleClass = new List<string> { "DefaultNumericInputButtonStyle" }
				};
				// Template bindings read properties of the templated numeric input, so the button
				// uses that control's own command and text.
				decreaseButton.SetBinding(Button.CommandProperty, new TemplateBinding("DecreaseCommand"));
				decreaseButton.SetBinding(Button.TextProperty, new TemplateBinding("DecreaseButtonText"));
				grid.Children.Add(decreaseButton);

				Grid.SetColumn(entry, 1);
				entry.AutomationId = "NumericEntry";
				// When the control is read-only the entry stops taking input.
				entry.SetBinding(VisualElement.InputTransparentProperty, new TemplateBinding("IsReadOnly"));
				entry.StyleClass = new List<string> { "DefaultNumericInputEntryStyle" };
				entry.SetBinding(RadEntry.TextProperty, new TemplateBinding("Value", BindingMode.TwoWay));
				grid.Children.Add(entry);

				Label valueLabel = new Label { StyleClass = new List<string> { "NumericInputLabelStyle" } };
				Grid.SetColumn(valueLabel, 1);
				valueLabel.SetBinding(Label.TextProperty, new TemplateBinding("Value"));
				grid.Children.Add(valueLabel);

				NumericInputButton increaseButton = new NumericInputButton
				{
					AutomationId = "NumericIncreaseButton",
					StyleClass = new List<string> { "DefaultNumericInputButtonStyle" }
				};
				Grid.SetColumn(increaseButton, 2);
				increaseButton.SetBinding(Button.CommandProperty, new TemplateBinding("IncreaseCommand"));
				increaseButton.SetBinding(Button.TextProperty, new TemplateBinding("IncreaseButtonText"));
				grid.Children.Add(increaseButton);

				return grid;
			}

			private object Resource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						// The first source holding the key wins. For a visual element only its own
						// Resources are checked, not those of its ancestors.
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object value))
							return value;
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
							return value;
					}
				}
				// Reached when no source has the key.
				return Application.Current.Resources[key];
			}

			/// <summary>
			/// iOS and any other platform get the third argument. For example, ForPlatform(30d,
			/// 20d, default) gives 30 on Android and 20 on UWP.
			/// </summary>
			private static object ForPlatform(object android, object uwp, object other)
			{
				if (Device.RuntimePlatform == Device.Android)
					return android;
				if (Device.RuntimePlatform == Device.UWP)
					return uwp;
				return other;
			}

			private static GridLength ToGridLength(object value)
			{
				return value is GridLength length ? length : new GridLength(Convert.ToDouble(value));
			}
		}
	}
}
