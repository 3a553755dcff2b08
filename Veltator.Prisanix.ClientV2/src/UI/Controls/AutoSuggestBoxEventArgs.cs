/*
 * Event argument types for an auto-suggest box: one carries the text before and after a change,
 * and two empty ones signal gaining and losing focus. Internal constructors mean only this
 * assembly creates them.
 */
using System;

namespace Veltator.Prisanix.ClientV2.UI.Controls
{
    public sealed class AutoSuggestBoxTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both text properties have public setters, so any handler can overwrite them after
        /// construction.
        /// </summary>
        public string OldTextValue { get; set; }

        public string NewTextValue { get; set; }

        internal AutoSuggestBoxTextChangedEventArgs(string oldTextVal, string newTextVal)
        {
            OldTextValue = oldTextVal;
            NewTextValue = newTextVal;
        }
    }

    public sealed class AutoSuggestBoxFocusedEventArgs : EventArgs
    {
        internal AutoSuggestBoxFocusedEventArgs()
        {
        }
    }

    public sealed class AutoSuggestBoxUnfocusedEventArgs : EventArgs
    {
        internal AutoSuggestBoxUnfocusedEventArgs()
        {
        }
    }
}
