using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Tables;
using Veltator.Prisanix.ClientV2.UI;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Pages.Terminal
{
    /// <summary>
    /// The terminal: the items to sell, the cart (TerminalList), the side menu and the document
    /// options of the bill being made. The desktop, tablet and phone TerminalPage and the tabs
    /// bind to it.
    /// </summary>
    public class TerminalPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The dialog service of the page: a drawer on desktop, set by the page.
        /// </summary>
        public IDialogService _dialogCommonService;

        public TerminalPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public ObservableCollection<TerminalItem> Items { get; } = new ObservableCollection<TerminalItem>();
        public List<TerminalItem> AllItems { get; private set; } = new List<TerminalItem>();
        public TerminalItemList TerminalList { get; private set; } = new TerminalItemList();
        public List<ItemCategory> ItemCategories { get; private set; } = new List<ItemCategory>();
        public ItemCategory SelectedCategory { get; set; }
        public TerminalItem SelectedItem { get; set; }
        public ObservableCollection<QuickMenuItem> QuickMenuList { get; } = new ObservableCollection<QuickMenuItem>();
        public ObservableCollection<QuickMenuItem> QuickMenuBottomList { get; } = new ObservableCollection<QuickMenuItem>();
        public string SearchedText { get; set; }

        public bool ShowItemImages { get; set; }
        public bool ShowItemCode { get; set; }
        public bool ShowCategories { get; set; }
        public bool IsSideMenuExpanded { get; set; }
        public bool IsCategorySelected { get; set; }
        public bool HasItemsDefined { get; set; }
        public bool HasResidenceTaxModule { get; set; }

        public decimal InvoiceAmount { get; set; }
        public bool InvoiceHasItems { get; set; }
        public bool IsQuotation { get; set; }
        public bool IsInvoiceFromQuotation { get; set; }
        public bool IsInvoiceOrInvoiceFromQuotation { get; set; }
        public bool HasInvoiceFromQuotationWarning { get; set; }
        public string InvoiceTypeAndPayment { get; set; }

        public bool CanUseQuotations { get; set; }
        public bool QuotationSwitchIsToggled { get; set; }
        public Color QuotationSwitchColor { get; set; }
        public string TerminalModeString { get; set; }
        public string OperatorDisplayValue { get; set; }
        public bool IsDemo { get; set; }

        public bool IsNetworkNotConnected { get; set; }
        public bool IsPrinterNotAvailable { get; set; }
        public bool IsBatteryError { get; set; }

        public bool IsItemMultipleAddMode { get; set; }
        public decimal BucketListQuantity { get; set; }
        public decimal BucketListItemPrice { get; set; }
        public bool CanTransferBucketList { get; set; }

        public DelegateCommand<TerminalItem> ItemSelectionCommand { get; } = new DelegateCommand<TerminalItem>(_ => { });
        public DelegateCommand<TerminalItem> ItemLongSelectionCommand { get; } = new DelegateCommand<TerminalItem>(_ => { });
        public DelegateCommand<object> ItemDeleteCommand { get; } = new DelegateCommand<object>(_ => { });
        public DelegateCommand<QuickMenuItem> MenuOptionCommand { get; } = new DelegateCommand<QuickMenuItem>(_ => { });
        public DelegateCommand ToggleTerminalModeCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand ExitDemoModeCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand AddMultipleItemsCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand DeleteBucketListCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenInvoiceOptionsDialogCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenQuotationsOptionsDialogCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenResidenceTaxDialogCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenMiniAdminCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenNetworkStatusCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand OpenPrinterStatusCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand<TerminalItem> OpenQuantityDialogCommand { get; } = new DelegateCommand<TerminalItem>(_ => { });
        public DelegateCommand<TerminalItem> OpenTerminalItemDialogCommand { get; } = new DelegateCommand<TerminalItem>(_ => { });
        public DelegateCommand PrintInvoiceCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand CreateQuotationCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand DeleteTerminalListCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand<TerminalItem> DeleteTerminalListItemCommand { get; } = new DelegateCommand<TerminalItem>(_ => { });
        public DelegateCommand CategorySelectedCommand { get; } = new DelegateCommand(() => { });
        public DelegateCommand<ItemCategory> CategorySelectedPhoneCommand { get; } = new DelegateCommand<ItemCategory>(_ => { });
        public DelegateCommand<string> SearchItemsCommand { get; } = new DelegateCommand<string>(_ => { });

        public void ExecuteSearchItems(string text)
        {
        }

        public void ExecuteBarcodeInput(BarcodeInput barcodeInput)
        {
        }
    }
}
