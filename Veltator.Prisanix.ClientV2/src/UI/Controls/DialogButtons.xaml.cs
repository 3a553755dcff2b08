/*
 * Wraps a pair of dialog buttons (primary and secondary) as one Xamarin.Forms view whose look and
 * behaviour are driven by bindable properties. Each CLR property reads and writes its
 * BindableProperty, and when a stored value changes the registered static callback copies it onto
 * the matching child button. On UWP the callbacks write to PrimaryButtonUWP/SecondaryButtonUWP
 * (and the shadow elements for visibility); on every other platform they write to
 * PrimaryButton/SecondaryButton. The two command properties register no callback, so nothing in
 * this class pushes them onto a button.
 */
using System.Windows.Input;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DialogButtons : ContentView
	{
		public DialogButtons()
		{
			// Builds the XAML tree and assigns the named children (buttons, UWP buttons, shadows)
			// that every change callback dereferences.
			InitializeComponent();
		}


		/// <summary>
		/// Each setter here returns early on an equal value, so neither SetValue nor the extra
		/// OnPropertyChanged runs; otherwise SetValue stores the value and fires the callback, and
		/// OnPropertyChanged then raises PropertyChanged for this name again.
		/// </summary>
		public Color PrimaryTextColor
		{
			get => (Color) GetValue(PrimaryTextColorProperty);
			set
			{
				if (PrimaryTextColor == value)
				{
					return;
				}

				SetValue(PrimaryTextColorProperty, value);
				OnPropertyChanged(nameof(PrimaryTextColor));
			}
		}

		public Color SecondaryTextColor
		{
			get => (Color) GetValue(SecondaryTextColorProperty);
			set
			{
				if (SecondaryTextColor == value)
				{
					return;
				}

				SetValue(SecondaryTextColorProperty, value);
				OnPropertyChanged(nameof(SecondaryTextColor));
			}
		}

		/// <summary>
		/// Typed as CustomButtonType; the value is passed straight to the child button's ButtonType
		/// by PrimaryButtonTypePropertyChanged.
		/// </summary>
		public CustomButtonType PrimaryButtonType
		{
			get => (CustomButtonType) GetValue(PrimaryButtonTypeProperty);
			set
			{
				if (PrimaryButtonType == value)
				{
					return;
				}

				SetValue(PrimaryButtonTypeProperty, value);
				OnPropertyChanged(nameof(PrimaryButtonType));
			}
		}

		public CustomButtonType SecondaryButtonType
		{
			get => (CustomButtonType) GetValue(SecondaryButtonTypeProperty);
			set
			{
				if (SecondaryButtonType == value)
				{
					return;
				}

				SetValue(SecondaryButtonTypeProperty, value);
				OnPropertyChanged(nameof(SecondaryButtonType));
			}
		}

		/// <summary>
		/// A false value hides the primary button, and off UWP also widens the secondary button
		/// across both grid columns.
		/// </summary>
		public bool IsVisiblePrimary
		{
			get => (bool) GetValue(IsVisiblePrimaryProperty);
			set
			{
				if (IsVisiblePrimary == value)
				{
					return;
				}

				SetValue(IsVisiblePrimaryProperty, value);
				OnPropertyChanged(nameof(IsVisiblePrimary));
			}
		}

		public bool IsVisibleSecondary
		{
			get => (bool) GetValue(IsVisibleSecondaryProperty);
			set
			{
				if (IsVisibleSecondary == value)
				{
					return;
				}

				SetValue(IsVisibleSecondaryProperty, value);
				OnPropertyChanged(nameof(IsVisibleSecondary));
			}
		}

		public Color PrimaryBackgroundColor
		{
			get => (Color) GetValue(PrimaryBackgroundColorProperty);
			set
			{
				if (PrimaryBackgroundColor == value)
				{
					return;
				}

				SetValue(PrimaryBackgroundColorProperty, value);
				OnPropertyChanged(nameof(PrimaryBackgroundColor));
			}
		}

		public Color SecondaryBackgroundColor
		{
			get => (Color) GetValue(SecondaryBackgroundColorProperty);
			set
			{
				if (SecondaryBackgroundColor == value)
				{
					return;
				}

				SetValue(SecondaryBackgroundColorProperty, value);
				OnPropertyChanged(nameof(SecondaryBackgroundColor));
			}
		}

		/// <summary>
		/// Unlike the other setters, the notification sits outside the check: setting "OK" twice
		/// stores and notifies the first time, then skips SetValue but still raises PropertyChanged
		/// the second time.
		/// </summary>
		public string PrimaryText
		{
			get => (string) GetValue(PrimaryTextProperty);
			set
			{
				if (value != PrimaryText)
				{
					SetValue(PrimaryTextProperty, value);
				}

				OnPropertyChanged(nameof(PrimaryText));
			}
		}

		/// <summary>
		/// Same shape as PrimaryText: only a differing string reaches SetValue and the text
		/// callback, but PropertyChanged fires on every assignment.
		/// </summary>
		public string SecondaryText
		{
			get => (string) GetValue(SecondaryTextProperty);
			set
			{
				if (value != SecondaryText)
				{
					SetValue(SecondaryTextProperty, value);
				}

				OnPropertyChanged(nameof(SecondaryText));
			}
		}

		public ICommand SecondaryCommand
		{
			get => (ICommand) GetValue(SecondaryCommandProperty);
			set
			{
				// The static object.Equals treats two nulls as equal, so assigning null over null
				// returns early; otherwise it uses the command's own Equals.
				if (Equals(SecondaryCommand, value))
				{
					return;
				}

				SetValue(SecondaryCommandProperty, value);
				OnPropertyChanged(nameof(SecondaryCommand));
			}
		}

		public ICommand PrimaryCommand
		{
			get => (ICommand) GetValue(PrimaryCommandProperty);
			set
			{
				if (Equals(PrimaryCommand, value))
				{
					return;
				}

				SetValue(PrimaryCommandProperty, value);
				OnPropertyChanged(nameof(PrimaryCommand));
			}
		}

		/// <summary>
		/// An int, handed unchanged to the child button's ExtraLeftPadding by the matching
		/// callback.
		/// </summary>
		public int PrimaryExtraLeftPadding
		{
			get => (int) GetValue(PrimaryExtraLeftPaddingProperty);
			set
			{
				if (PrimaryExtraLeftPadding == value)
				{
					return;
				}

				SetValue(PrimaryExtraLeftPaddingProperty, value);
				OnPropertyChanged(nameof(PrimaryExtraLeftPadding));
			}
		}

		public int SecondaryExtraLeftPadding
		{
			get => (int) GetValue(SecondaryExtraLeftPaddingProperty);
			set
			{
				if (SecondaryExtraLeftPadding == value)
				{
					return;
				}

				SetValue(SecondaryExtraLeftPaddingProperty, value);
				OnPropertyChanged(nameof(SecondaryExtraLeftPadding));
			}
		}


		/// <summary>
		/// The framework calls this after PrimaryTextProperty changes value; newValue is already
		/// the stored string.
		/// </summary>
		private static void
			HandleTextPropertyPrimaryChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The cast yields null for any bindable that is not a DialogButtons, and the guard
			// below then makes the callback a no-op.
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}
			// Only the button for the current platform is updated, so the other platform's button
			// keeps its XAML text.
			if (Device.RuntimePlatform == Device.UWP)
				instance.PrimaryButtonUWP.Text = (string)newValue;
			else
				instance.PrimaryButton.Text = (string) newValue;
		}

		private static void
			HandleTextPropertySecondaryChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			if (Device.RuntimePlatform == Device.UWP)
				instance.SecondaryButtonUWP.Text = (string)newValue;
			else
				instance.SecondaryButton.Text = (string) newValue;
		}

		/// <summary>
		/// Declared with an object parameter rather than BindableObject; method group conversion
		/// still accepts it for the propertyChanged delegate because parameter types are
		/// contravariant.
		/// </summary>
		private static void PrimaryCustomColorChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// newValue is unboxed as Color, matching the property's registered type.
			if (Device.RuntimePlatform == Device.UWP)
				instance.PrimaryButtonUWP.BackgroundColor = (Color) newValue;
			else
				instance.PrimaryButton.BackgroundColor = (Color) newValue;
		}

		private static void SecondaryCustomColorChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			if (Device.RuntimePlatform == Device.UWP)
				instance.SecondaryButtonUWP.BackgroundColor = (Color) newValue;
			else
				instance.SecondaryButton.BackgroundColor = (Color) newValue;
		}

		/// <summary>
		/// Besides showing or hiding the primary button, this callback keeps the row filled by
		/// adjusting the other button's layout.
		/// </summary>
		private static void
			PrimaryIsVisiblePropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// On UWP the shadow element is toggled together with the button so no shadow is left
			// behind a hidden button.
			if (Device.RuntimePlatform == Device.UWP)
			{
				instance.PrimaryButtonUWP.IsVisible = (bool) newValue;
				instance.primaryShadow.IsVisible = (bool) newValue;
			}
			else
			{
				// Example: newValue false gives the secondary button a column span of 2, so it
				// spans the whole row; true restores span 1 beside the primary button.
				Grid.SetColumnSpan(instance.SecondaryButton, (bool) newValue ? 1 : 2);
				instance.PrimaryButton.IsVisible = (bool) newValue;
			}
		}

		private static void
			SecondaryIsVisiblePropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// This side changes only visibility: hiding the secondary button does not widen the
			// primary one.
			if (Device.RuntimePlatform == Device.UWP)
			{
				instance.SecondaryButtonUWP.IsVisible = (bool) newValue;
				instance.secondaryShadow.IsVisible = (bool) newValue;
			}
			else
			{
				instance.SecondaryButton.IsVisible = (bool) newValue;
			}
		}

		private static void
			PrimaryButtonTypePropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// Pushes the enum to the platform's button; how each CustomButtonType is drawn is
			// decided by that button.
			if (Device.RuntimePlatform == Device.UWP)
				instance.PrimaryButtonUWP.ButtonType = (CustomButtonType) newValue;
			else
				instance.PrimaryButton.ButtonType = (CustomButtonType) newValue;
		}

		private static void
			SecondaryButtonTypePropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			if (Device.RuntimePlatform == Device.UWP)
				instance.SecondaryButtonUWP.ButtonType = (CustomButtonType) newValue;
			else
				instance.SecondaryButton.ButtonType = (CustomButtonType) newValue;
		}

		private static void PrimaryTextColorPropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// Sets only TextColor; background and text are handled by their own callbacks.
			if (Device.RuntimePlatform == Device.UWP)
				instance.PrimaryButtonUWP.TextColor = (Color) newValue;
			else
				instance.PrimaryButton.TextColor = (Color) newValue;
		}

		private static void SecondaryTextColorPropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			if (Device.RuntimePlatform == Device.UWP)
				instance.SecondaryButtonUWP.TextColor = (Color) newValue;
			else
				instance.SecondaryButton.TextColor = (Color) newValue;
		}

		private static void
			PrimaryExtraLeftPaddingPropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			// The int is unboxed exactly; a value stored with another numeric type would fail this
			// cast, but the property is registered as int.
			if (Device.RuntimePlatform == Device.UWP)
				instance.PrimaryButtonUWP.ExtraLeftPadding = (int) newValue;
			else
				instance.PrimaryButton.ExtraLeftPadding = (int) newValue;
		}

		private static void
			SecondaryExtraLeftPaddingPropertyChanged(object bindable, object oldValue, object newValue)
		{
			var instance = bindable as DialogButtons;

			if (instance == null)
			{
				return;
			}

			if (Device.RuntimePlatform == Device.UWP)
				instance.SecondaryButtonUWP.ExtraLeftPadding = (int) newValue;
			else
				instance.SecondaryButton.ExtraLeftPadding = (int) newValue;
		}


		/// <summary>
		/// Defaults to an empty string with TwoWay binding. Because change callbacks run only when
		/// a stored value changes, the default is never copied to the child buttons; they keep
		/// their XAML text until a different value is set. Registered with ContentView as the
		/// declaring type.
		/// </summary>
		public static readonly BindableProperty PrimaryTextProperty =
			BindableProperty.Create(nameof(PrimaryText), typeof(string), typeof(ContentView),
				string.Empty, BindingMode.TwoWay, propertyChanged: HandleTextPropertyPrimaryChanged);

		public static readonly BindableProperty SecondaryTextProperty =
			BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(ContentView),
				string.Empty, BindingMode.TwoWay, propertyChanged: HandleTextPropertySecondaryChanged);

		/// <summary>
		/// OneWay with a null default and no change callback; the stored command is only read back
		/// through PrimaryCommand.
		/// </summary>
		public static readonly BindableProperty PrimaryCommandProperty =
			BindableProperty.Create(nameof(PrimaryCommand), typeof(ICommand), typeof(DialogButtons),
				null, BindingMode.OneWay);

		public static readonly BindableProperty SecondaryCommandProperty =
			BindableProperty.Create(nameof(SecondaryCommand), typeof(ICommand), typeof(DialogButtons),
				null, BindingMode.OneWay);

		/// <summary>
		/// Color.Default as the default means the button keeps its own background until a differing
		/// color is set.
		/// </summary>
		public static readonly BindableProperty PrimaryBackgroundColorProperty =
			BindableProperty.Create(nameof(PrimaryBackgroundColor), typeof(Color), typeof(DialogButtons),
				Color.Default, BindingMode.TwoWay, propertyChanged: PrimaryCustomColorChanged);

		public static readonly BindableProperty SecondaryBackgroundColorProperty =
			BindableProperty.Create(nameof(SecondaryBackgroundColor), typeof(Color), typeof(DialogButtons),
				Color.Default, BindingMode.TwoWay, propertyChanged: SecondaryCustomColorChanged);

		/// <summary>
		/// Both buttons start visible (default true), so the column-span change in the primary
		/// callback only happens after a value of false is set.
		/// </summary>
		public static readonly BindableProperty IsVisiblePrimaryProperty =
			BindableProperty.Create(nameof(IsVisiblePrimary), typeof(bool), typeof(DialogButtons),
				true, BindingMode.TwoWay, propertyChanged: PrimaryIsVisiblePropertyChanged);

		public static readonly BindableProperty IsVisibleSecondaryProperty =
			BindableProperty.Create(nameof(IsVisibleSecondary), typeof(bool), typeof(DialogButtons),
				true, BindingMode.TwoWay, propertyChanged: SecondaryIsVisiblePropertyChanged);

		/// <summary>
		/// Both button types default to CustomButtonType.Primary and bind OneWay, so neither is
		/// pushed back to a binding source.
		/// </summary>
		public static readonly BindableProperty PrimaryButtonTypeProperty =
			BindableProperty.Create(nameof(PrimaryButtonType), typeof(CustomButtonType), typeof(DialogButtons),
				CustomButtonType.Primary, BindingMode.OneWay,
				propertyChanged: PrimaryButtonTypePropertyChanged);

		public static readonly BindableProperty SecondaryButtonTypeProperty =
			BindableProperty.Create(nameof(SecondaryButtonType), typeof(CustomButtonType), typeof(DialogButtons),
				CustomButtonType.Primary, BindingMode.OneWay,
				propertyChanged: SecondaryButtonTypePropertyChanged);

		/// <summary>
		/// TwoWay like the background colors; Color.Default leaves the child's text color alone
		/// until a differing value arrives.
		/// </summary>
		public static readonly BindableProperty PrimaryTextColorProperty =
			BindableProperty.Create(nameof(PrimaryTextColor), typeof(Color), typeof(DialogButtons),
				Color.Default, BindingMode.TwoWay, propertyChanged: PrimaryTextColorPropertyChanged);

		public static readonly BindableProperty SecondaryTextColorProperty =
			BindableProperty.Create(nameof(SecondaryTextColor), typeof(Color), typeof(DialogButtons),
				Color.Default, BindingMode.TwoWay, propertyChanged: SecondaryTextColorPropertyChanged);

		/// <summary>
		/// Default 0; as with the other properties, the callback runs only when a value other than
		/// 0 is set, so 0 is never pushed to the button.
		/// </summary>
		public static readonly BindableProperty PrimaryExtraLeftPaddingProperty =
			BindableProperty.Create(nameof(PrimaryExtraLeftPadding), typeof(int), typeof(DialogButtons), 0,
				BindingMode.TwoWay, propertyChanged: PrimaryExtraLeftPaddingPropertyChanged);

		public static readonly BindableProperty SecondaryExtraLeftPaddingProperty =
			BindableProperty.Create(nameof(SecondaryExtraLeftPadding), typeof(int), typeof(DialogButtons),
				0, BindingMode.TwoWay, propertyChanged: SecondaryExtraLeftPaddingPropertyChanged);
	}
}
