/*
 * Builds, in code, the list-row template for company subscriptions: a grid of style-bound labels
 * showing CompanySubscriptionModel properties and a button for extending a subscription. The
 * column set depends on device idiom, and ColumnFor picks each view's column from platform and
 * idiom. FindStyle looks up each named style in the page's resources before the application's. The
 * button's command comes from the page's BindingContext, while every label binds to the row's own
 * item.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin {
    public partial class CompanySubscriptionsPage : ContentPage {
        internal object LoadItemTemplate() {
            Grid grid = new Grid();
            // A phone gets four columns (payment number, period, status, button). Other idioms get
            // nine, where column 7 is a star column that no view uses, so it takes the spare width
            // and pushes the button to the right edge.
            grid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(
                Device.Idiom == TargetIdiom.Phone ? "*,100,*,100" : "120,120,120,150,200,150,150,*,100");
            // Only Android (50) and UWP (40) get a fixed row height. Other platforms keep the
            // grid's default row sizing.
            if (Device.RuntimePlatform == Device.Android)
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = 50 } };
            else if (Device.RuntimePlatform == Device.UWP)
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = 40 } };

            // These labels are hidden on phones because the four phone columns have no room for
            // them. ColumnFor still returns 0 for them on an Android phone, so they sit invisibly
            // in column 0.
            bool notPhone = Device.Idiom != TargetIdiom.Phone;

            Label paymentNumberLabel = new Label {
                Margin = new Thickness(15d, 0d, 0d, 0d),
                Padding = new Thickness(0d)
            };
            Grid.SetColumn(paymentNumberLabel, 0);
            paymentNumberLabel.Style = FindStyle("ReportLabel");
            paymentNumberLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.PaymentNumber));
            grid.Children.Add(paymentNumberLabel);

            Label invoiceNumberLabel = new Label { IsVisible = notPhone };
            // Each ColumnFor call lists the phone column, then the tablet column, then the UWP
            // column. For example, (0, 1, 1) gives column 1 on an Android tablet or on UWP.
            Grid.SetColumn(invoiceNumberLabel, ColumnFor(0, 1, 1));
            invoiceNumberLabel.Style = FindStyle("ReportLabel");
            invoiceNumberLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.InvoiceNumberDisplayValue));
            grid.Children.Add(invoiceNumberLabel);

            Label terminalsLabel = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = notPhone
            };
            Grid.SetColumn(terminalsLabel, ColumnFor(0, 2, 2));
            terminalsLabel.Style = FindStyle("ReportLabel");
            terminalsLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.IncludedTerminals));
            grid.Children.Add(terminalsLabel);

            Label totalPriceLabel = new Label {
                Padding = new Thickness(0d, 0d, 40d, 0d),
                HorizontalTextAlignment = TextAlignment.End,
                IsVisible = notPhone
            };
            Grid.SetColumn(totalPriceLabel, ColumnFor(0, 3, 3));
            totalPriceLabel.Style = FindStyle("ReportLabel");
            // The "C2" format shows the price as currency with two decimals. For example, a total
            // of 1234.5 becomes something like "1,234.50" with the current culture's symbol.
            totalPriceLabel.SetBinding(Label.TextProperty, new Binding(nameof(CompanySubscriptionModel.SubscriptionTotalPrice), stringFormat: "{0:C2}"));
            grid.Children.Add(totalPriceLabel);

            Label periodLabel = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            Grid.SetColumn(periodLabel, ColumnFor(1, 4, 4));
            periodLabel.Style = FindStyle("ReportLabel");
            periodLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.PeriodDisplayValue));
            grid.Children.Add(periodLabel);

            Label statusLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(statusLabel, ColumnFor(2, 5, 5));
            statusLabel.Style = FindStyle("ReportLabel");
            statusLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.SubscriptionStatus));
            grid.Children.Add(statusLabel);

            Label daysToExpireLabel = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = notPhone
            };
            Grid.SetColumn(daysToExpireLabel, ColumnFor(0, 6, 6));
            daysToExpireLabel.Style = FindStyle("ReportLabel");
            daysToExpireLabel.SetBinding(Label.TextProperty, nameof(CompanySubscriptionModel.DaysToExpireDisplayValue));
            grid.Children.Add(daysToExpireLabel);

            CustomButton extendButton = new CustomButton();
            Grid.SetColumn(extendButton, ColumnFor(3, 8, 8));
            if (Device.RuntimePlatform == Device.Android)
                extendButton.Margin = new Thickness(10d);
            else if (Device.RuntimePlatform == Device.UWP)
                extendButton.Margin = new Thickness(10d, 5d);
            extendButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.EditItem);
            // The binding source is the page itself, so this path reaches the page's view model
            // rather than the row item. That view model has to expose EditItemCommand.
            extendButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.EditItemCommand", source: this));
            // The path "." passes the whole row item to the command as its parameter.
            extendButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            extendButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CompanySubscriptionModel.IsExtendSubscriptionButtonVisible));
            extendButton.SetValue(CustomButton.ShowImageProperty, false);
            extendButton.Style = FindStyle("ReportGridButton");
            extendButton.Text = "Produlji";
            // On phones, 70 fits inside the 100-wide last column once the margin is applied.
            extendButton.WidthRequest = Device.Idiom == TargetIdiom.Phone ? 70d : 100d;
            grid.Children.Add(extendButton);

            return new ListViewTemplateCell { View = grid };
        }

        /// <summary>
        /// Android chooses by idiom, and any Android idiom other than phone or tablet gets column
        /// 0. UWP ignores idiom. Every other platform gets 0, which stacks all views in the first
        /// column.
        /// </summary>
        private static int ColumnFor(int phone, int tablet, int uwp) {
            if (Device.RuntimePlatform == Device.Android) {
                if (Device.Idiom == TargetIdiom.Phone)
                    return phone;
                if (Device.Idiom == TargetIdiom.Tablet)
                    return tablet;
                return 0;
            }
            if (Device.RuntimePlatform == Device.UWP)
                return uwp;
            return 0;
        }

        /// <summary>
        /// A style found in the page's resources wins over one in the application's. If the key
        /// exists in neither place, the application lookup decides what happens.
        /// </summary>
        private Style FindStyle(string key) {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
