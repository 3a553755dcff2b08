/*
 * Builds the invoice tab's interface in code: a three-row grid with a header of mode labels and
 * action buttons, a single-select list in the middle, and a footer with print or quotation
 * buttons, the total and the invoice type text. Each control takes its text, command, enabled
 * state and visibility from bindings to named properties on the tab's binding context. BuildLayout
 * creates all of these, stores the list in terminalList and sets the tab's Content.
 */
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
	public partial class InvoiceTab : TabViewItem
	{
		/// <summary>
		/// Stays null until BuildLayout assigns it.
		/// </summary>
		private CollectionView terminalList;

		private void BuildLayout()
		{
			var quotationLabel = new Label { Text = "Quotation", FontAttributes = FontAttributes.Bold };
			// Shown only while IsQuotation is true, so the header shows which mode is active.
			quotationLabel.SetBinding(IsVisibleProperty, "IsQuotation");

			var fromQuotationLabel = new Label { Text = "Invoice from quotation", FontAttributes = FontAttributes.Bold };
			fromQuotationLabel.SetBinding(IsVisibleProperty, "IsInvoiceFromQuotation");

			var deleteButton = new Button { Text = "Delete" };
			deleteButton.SetBinding(Button.CommandProperty, "DeleteTerminalListCommand");
			// Delete can be tapped only while InvoiceHasItems is true.
			deleteButton.SetBinding(IsEnabledProperty, "InvoiceHasItems");

			var invoiceOptionsButton = new Button { Text = "Options" };
			invoiceOptionsButton.SetBinding(Button.CommandProperty, "OpenInvoiceOptionsDialogCommand");
			// Visible by default and hidden by the trigger while IsQuotation is true, the opposite
			// of the quotation Options button below, so one Options button shows at a time.
			invoiceOptionsButton.Triggers.Add(HideWhenTrue("IsQuotation"));

			var quotationOptionsButton = new Button { Text = "Options" };
			quotationOptionsButton.SetBinding(Button.CommandProperty, "OpenQuotationsOptionsDialogCommand");
			quotationOptionsButton.SetBinding(IsVisibleProperty, "IsQuotation");

			var residenceTaxButton = new Button { Text = "Residence tax" };
			residenceTaxButton.SetBinding(Button.CommandProperty, "OpenResidenceTaxDialogCommand");
			residenceTaxButton.SetBinding(IsVisibleProperty, "HasResidenceTaxModule", BindingMode.TwoWay);

			var header = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					quotationLabel,
					fromQuotationLabel,
					deleteButton,
					invoiceOptionsButton,
					quotationOptionsButton,
					residenceTaxButton
				}
			};

			terminalList = new CollectionView { SelectionMode = SelectionMode.Single };
			terminalList.SetBinding(ItemsView.ItemsSourceProperty, "TerminalList");
			// TwoWay, so a tap writes the row to SelectedItem, and setting SelectedItem in code
			// selects that row.
			terminalList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);

			var printButton = new Button { Text = "Print" };
			printButton.SetBinding(Button.CommandProperty, "PrintInvoiceCommand");
			printButton.SetBinding(IsEnabledProperty, "InvoiceHasItems");
			// Like the invoice Options button, Print is hidden in quotation mode and enabled only
			// when the invoice has items.
			printButton.Triggers.Add(HideWhenTrue("IsQuotation"));

			var createQuotationButton = new Button { Text = "Create quotation" };
			createQuotationButton.SetBinding(Button.CommandProperty, "CreateQuotationCommand");
			createQuotationButton.SetBinding(IsEnabledProperty, "InvoiceHasItems");
			createQuotationButton.SetBinding(IsVisibleProperty, "IsQuotation");

			var updateQuotationButton = new Button { Text = "Save quotation" };
			// Uses the same command as Create quotation; which of the two buttons shows depends on
			// IsQuotation or IsInvoiceFromQuotation.
			updateQuotationButton.SetBinding(Button.CommandProperty, "CreateQuotationCommand");
			updateQuotationButton.SetBinding(IsEnabledProperty, "InvoiceHasItems");
			updateQuotationButton.SetBinding(IsVisibleProperty, "IsInvoiceFromQuotation");

			var amountLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.EndAndExpand };
			// N2 gives two decimals with group separators, e.g. 1234.5 shows as "1,234.50" under
			// an English culture.
			amountLabel.SetBinding(Label.TextProperty, "InvoiceAmount", stringFormat: "{0:N2}");
			amountLabel.SetBinding(IsVisibleProperty, "IsInvoiceOrInvoiceFromQuotation");

			var invoiceTypeLabel = new Label();
			invoiceTypeLabel.SetBinding(Label.TextProperty, "InvoiceTypeAndPayment");

			var footer = new StackLayout
			{
				Children =
				{
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children = { printButton, createQuotationButton, updateQuotationButton, amountLabel }
					},
					invoiceTypeLabel
				}
			};

			// The Star middle row takes the height the two Auto rows leave, so the list scrolls
			// between a fixed header and footer.
			var grid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			grid.Children.Add(header, 0, 0);
			grid.Children.Add(terminalList, 0, 1);
			grid.Children.Add(footer, 0, 2);

			Content = grid;
		}

		/// <summary>
		/// While the bound value equals true the setter forces IsVisible to false; once it stops
		/// matching, the setter is undone and IsVisible returns to its earlier value.
		/// </summary>
		private static DataTrigger HideWhenTrue(string path)
		{
			var trigger = new DataTrigger(typeof(VisualElement))
			{
				Binding = new Binding(path),
				Value = true
			};
			trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
			return trigger;
		}
	}
}
