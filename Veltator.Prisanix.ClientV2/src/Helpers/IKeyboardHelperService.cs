/*
 * Declares one void method for hiding the on-screen keyboard.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface IKeyboardHelperService
    {
        void HideKeyboard();
    }
}
