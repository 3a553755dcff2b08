/*
 * Builds the notification list dialog entirely in code: a titled header, a scrolling list bound to
 * the view model's ActiveNotifications, and a button bar whose only visible button closes the
 * dialog. The view model is autowired, and the dialog fills its host and closes when the
 * background is tapped.
 */
using Xamarin.Forms;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Controls;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Prism.Mvvm;
using Prism.Services.Dialogs.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class NotificationListDialog : AbsoluteLayout
    {
        /// <summary>
        /// Set to this at the start of InitializeComponent.
        /// </summary>
        private NotificationListDialog notificationListDialog;
        private CollectionView notifications;

        public NotificationListDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view tree in code; converters go into Resources before any element that looks
        /// them up by key.
        /// </summary>
        private void InitializeComponent()
        {
            notificationListDialog = this;

            Resources = new ResourceDictionary
            {
                { "NotificationTypeConverter", new NotificationTypeConverter() },
                { "NotificationOpacityConverter", new NotificationOpacityConverter() },
                { "SubstringConverter", new NotificationSubstringConverter() },
                { "CroatianTimeOffsetStringConverter", new CroatianTimeOffsetStringConverter() },
                { "NotConverter", new NotConverter() }
            };

            SetValue(DialogLayout.CloseOnBackgroundTappedProperty, (bool?)true);
            SetValue(DialogLayout.RelativeHeightRequestProperty, (double?)1d);
            SetValue(DialogLayout.RelativeWidthRequestProperty, (double?)1d);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            Visual = VisualMarker.Default;

            var mainLayout = new StackLayout
            {
                Style = GetStyle("MainStackLayoutFrame")
            };

            var header = new StackLayout
            {
                Style = GetStyle("DialogHeader")
            };
            header.Children.Add(new Label
            {
                Style = GetStyle("DialogTitleLabel"),
                Text = "OBAVIJESTI"
            });
            mainLayout.Children.Add(header);

            mainLayout.Children.Add(new BoxView
            {
                Style = GetStyle("BoxViewLine")
            });

            var scrollView = new ScrollView();
            var formLayout = new StackLayout
            {
                Style = GetStyle("DialogStackLayoutForm")
            };

            notifications = new CollectionView
            {
                StyleId = "notifications",
                Margin = new Thickness(0d),
                SelectionMode = SelectionMode.None,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 0d
                },
                ItemTemplate = new DataTemplate(LoadNotificationTemplate)
            };
            notifications.SetBinding(ItemsView.ItemsSourceProperty, "ActiveNotifications");

            formLayout.Children.Add(notifications);
            scrollView.Content = formLayout;
            mainLayout.Children.Add(scrollView);

            mainLayout.Children.Add(new BoxView
            {
                Style = GetStyle("BoxViewLine")
            });

            var dialogButtons = new DialogButtons();
            dialogButtons.SetValue(DialogButtons.IsVisiblePrimaryProperty, false);
            dialogButtons.SetValue(DialogButtons.SecondaryBackgroundColorProperty, Color.White);
            dialogButtons.SetValue(DialogButtons.SecondaryButtonTypeProperty, CustomButtonType.Secondary);
            dialogButtons.SetBinding(DialogButtons.SecondaryCommandProperty, "CloseDialogCommand");
            dialogButtons.SecondaryText = Device.RuntimePlatform == Device.Android
                ? "U redu"
                : Device.RuntimePlatform == Device.UWP ? "[ESC] Zatvori" : null;
            dialogButtons.VerticalOptions = LayoutOptions.EndAndExpand;
            mainLayout.Children.Add(dialogButtons);

            Children.Add(mainLayout);
        }

        private static Style GetStyle(string key)
        {
            // Throws KeyNotFoundException if the application resources lack the key, and
            // InvalidCastException if the entry is not a Style, so every style used here must be
            // app-level.
            return (Style)Application.Current.Resources[key];
        }
    }
}
