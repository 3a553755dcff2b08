/*
 * Builds in code the view for one notification row: a card whose left stripe and collapsible body
 * both depend on whether the item is read. The header shows a type icon, the date and a shortened
 * message. The expanded body shows the full message and a mark-as-read button. Data bindings read
 * the notification from each item's context, except the button command, which is read from the
 * dialog's own BindingContext. Styles, colours and converters come from GetResource, which looks
 * in the dialog's resources first and then in the application's.
 */
using Prism.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Xamarin.CommunityToolkit.UI.Views;
using Sharpnado.Shades;

using Veltator.Prisanix.ClientV2.UI.Controls;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Veltator.Prisanix.ClientV2.Common;
using Acr.UserDialogs;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class NotificationListDialog : AbsoluteLayout
    {
        private View LoadNotificationTemplate()
        {
            // Only Android and UWP get platform tweaks below; on any other platform both branches
            // are skipped and controls keep their defaults.
            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            var unreadMarker = new BoxView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 3,
                Color = Color.FromHex("#FFA000")
            };
            Grid.SetColumn(unreadMarker, 0);
            // NotConverter makes the orange stripe visible only while IsRead is false.
            unreadMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: GetResource<IValueConverter>("NotConverter")));

            var expander = new Expander();
            Grid.SetColumn(expander, 1);
            // Binding IsExpanded to the negated IsRead makes unread notifications start opened and
            // read ones start collapsed.
            expander.SetBinding(Expander.IsExpandedProperty, new Binding("IsRead", converter: GetResource<IValueConverter>("NotConverter")));

            var typeImage = new Image
            {
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            // NotificationTypeConverter turns the numeric NotificationTypeID into the icon's image
            // source.
            typeImage.SetBinding(Image.SourceProperty, new Binding("NotificationTypeID", converter: GetResource<IValueConverter>("NotificationTypeConverter")));

            var dateLabel = new Label
            {
                Style = GetResource<Style>("SmallerDefaultColorLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("StartDate", converter: GetResource<IValueConverter>("CroatianTimeOffsetStringConverter")));

            var titleRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { typeImage, dateLabel }
            };
            Grid.SetRow(titleRow, 0);

            var summaryLabel = new Label
            {
                Padding = new Thickness(0, 0, 0, 5),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = GetResource<Color>("Droid_AccentTextColor"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(summaryLabel, 1);
            // The FindAncestor source resolves to the enclosing Expander because this label sits
            // in its Header. The shortened summary is therefore shown only while the item is
            // collapsed, and the full message in the body replaces it once expanded.
            summaryLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpanded",
                converter: GetResource<IValueConverter>("NotConverter"),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))));
            // The header shows the message after SubstringConverter, while messageLabel below
            // binds the unconverted Message.
            summaryLabel.SetBinding(Label.TextProperty, new Binding("Message", converter: GetResource<IValueConverter>("SubstringConverter")));

            // The first row is a fixed 30 units for the icon and date row, and the second takes
            // the rest for the summary.
            var headerGrid = new Grid
            {
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { titleRow, summaryLabel }
            };

            expander.Header = new StackLayout
            {
                Children = { headerGrid }
            };

            var separator = new BoxView
            {
                Margin = new Thickness(3, 0, 15, 0),
                Style = GetResource<Style>("BoxViewLine")
            };

            var messageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = GetResource<Style>("DefaultColorLabel")
            };
            messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));

            var messageGrid = new Grid
            {
                Padding = new Thickness(3),
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                Children = { messageLabel }
            };

            var markReadButton = new CustomButton();
            markReadButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Default);
            // The source is set to the dialog itself because each item's context is a
            // notification, while the command lives on the dialog's view model; the path therefore
            // starts at the dialog's BindingContext.
            markReadButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MarkReadCommand", source: this));
            // The "." path passes the whole notification object as the command parameter, so the
            // command knows which item to mark.
            markReadButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // The button disappears as soon as IsRead becomes true, so a read item can't be marked
            // twice from the UI.
            markReadButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: GetResource<IValueConverter>("NotConverter")));
            if (isUwp)
            {
                markReadButton.Padding = new Thickness(0);
                markReadButton.FontSize = 10;
                markReadButton.HeightRequest = 30;
                markReadButton.ShowImage = false;
                // The style is assigned after the explicit values, but locally set properties
                // override style setters in Xamarin.Forms, so the padding, font size and sizes
                // above still apply.
                markReadButton.Style = GetResource<Style>("DialogsFooterButton");
                markReadButton.WidthRequest = 160;
            }
            else if (isAndroid)
            {
                markReadButton.ShowImage = true;
                markReadButton.WidthRequest = 350;
            }
            markReadButton.Text = "Označi kao pročitano";
            markReadButton.TextColor = Color.White;

            var buttonGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                Children = { markReadButton }
            };
            // On UWP the button area gets extra top padding (15 against 5 on Android); the right
            // and bottom paddings are the same on both.
            if (isUwp)
            {
                buttonGrid.Padding = new Thickness(3, 15, 15, 15);
            }
            else if (isAndroid)
            {
                buttonGrid.Padding = new Thickness(3, 5, 15, 15);
            }

            expander.Content = new StackLayout
            {
                Margin = new Thickness(0),
                BackgroundColor = GetResource<Color>("UWP_DefaultBackgroundColor"),
                Children = { separator, messageGrid, buttonGrid }
            };

            // The 3-unit first column matches the stripe's WidthRequest of 3, and the star column
            // gives the Expander all remaining width; both columns were assigned earlier through
            // Grid.SetColumn.
            var itemGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { unreadMarker, expander }
            };

            var pancake = new PancakeView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                BackgroundColor = GetResource<Color>("UWP_DefaultBackgroundColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = itemGrid
            };

            var frame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                Content = pancake
            };
            // Android gets rounded corners of 5 and UWP square corners; other platforms keep the
            // Frame default.
            if (isAndroid)
            {
                frame.CornerRadius = 5;
            }
            else if (isUwp)
            {
                frame.CornerRadius = 0;
            }

            // The Shadows wrapper is the root returned for each item, so the shadow style
            // surrounds the whole card.
            return new Shadows
            {
                Style = GetResource<Style>("DialogShadows"),
                Content = frame
            };
        }

        /// <summary>
        /// The cast is unchecked, so a key stored under a different type throws
        /// InvalidCastException. A key missing from both dictionaries makes the application indexer
        /// throw rather than return a default.
        /// </summary>
        private T GetResource<T>(string key)
        {
            // The dialog's own Resources are checked first, so a key defined there overrides an
            // application-level entry with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }
}
