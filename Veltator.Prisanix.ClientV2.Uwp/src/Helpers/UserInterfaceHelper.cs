/*
 * Converts a UWP virtual key into the character it types. Digits, capital letters and space pass
 * through unchanged, the number pad and a few punctuation keys are shifted onto ASCII, and any
 * other key returns '\0'.
 */
using Windows.System;

namespace Veltator.Prisanix.ClientV2.Uwp.Helpers
{
    public static class UserInterfaceHelper
    {
        public static char GetCharFromVirtualKey(VirtualKey key)
        {
            uint charCode = (uint)key;

            // The 48..90 range also passes through the codes between '9' and 'A' unchanged. The
            // empty block leaves these codes as they are.
            if ((charCode >= '0' && charCode <= 'Z') || charCode == 32)
            {
            }
            else if (charCode >= (int)VirtualKey.NumberPad0 && charCode <= (int)VirtualKey.NumberPad9)
                charCode -= (int)VirtualKey.NumberPad0 - '0';
            else if (charCode >= (int)VirtualKey.Multiply && charCode <= (int)VirtualKey.Divide)
                charCode -= (int)VirtualKey.Multiply - '*';
            else if (charCode >= 188 && charCode <= 190)
                charCode -= 188 - ',';
            else
                charCode = 0;

            return (char)charCode;
        }
    }
}
