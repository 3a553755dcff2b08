/*
 * Code-behind for an AbsoluteLayout whose content is declared in XAML.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
  public partial class TerminalInfoDialog : AbsoluteLayout
  {
    /// <summary>
    /// InitializeComponent loads the XAML markup; without it no children appear.
    /// </summary>
    public TerminalInfoDialog() => InitializeComponent();
  }
}
