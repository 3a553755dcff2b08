/*
 * Bindable menu entry that pairs a QuickMenuAction with its display text, tooltip, image path,
 * shortcut label and a notification counter. Setters raise PropertyChanged only on a real change.
 * A count change also notifies the derived ShowNotificationCircle flag, so a badge bound to it
 * updates together with the number.
 */
using Veltator.Prisanix.ClientV2.Common;
using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class QuickMenuItem : BindableBase
    {
        private QuickMenuAction _action;
        public QuickMenuAction Action
        {
            get => _action;
            set
            {
                // Compares with ==, so the setter skips notification when the same action is
                // assigned again.
                if (_action == value)
                    return;

                _action = value;
                OnPropertyChanged(nameof(Action));
            }
        }

        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                // Ordinal comparison, so a case-only change still counts as a new value.
                if (string.Equals(_text, value, System.StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        private string _toolTip;
        public string ToolTip
        {
            get => _toolTip;
            set
            {
                if (string.Equals(_toolTip, value, System.StringComparison.Ordinal))
                    return;

                _toolTip = value;
                OnPropertyChanged(nameof(ToolTip));
            }
        }

        private string _imageSource;
        public string ImageSource
        {
            get => _imageSource;
            set
            {
                if (string.Equals(_imageSource, value, System.StringComparison.Ordinal))
                    return;

                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        private string _keyboardShortcut;
        public string KeyboardShortcut
        {
            get => _keyboardShortcut;
            set
            {
                if (string.Equals(_keyboardShortcut, value, System.StringComparison.Ordinal))
                    return;

                _keyboardShortcut = value;
                OnPropertyChanged(nameof(KeyboardShortcut));
            }
        }

        /// <summary>
        /// Changing the count also raises ShowNotificationCircle, because that property has no
        /// setter of its own; without this, a bound badge would keep its old visibility. Example:
        /// going from 0 to 3 makes it true, and going from 3 to 5 raises it again even though it
        /// stays true.
        /// </summary>
        private int _notificationCount;
        public int NotificationCount
        {
            get => _notificationCount;
            set
            {
                if (_notificationCount == value)
                    return;

                _notificationCount = value;
                OnPropertyChanged(nameof(ShowNotificationCircle));
                OnPropertyChanged(nameof(NotificationCount));
            }
        }

        public bool ShowNotificationCircle
        {
            get
            {
                return NotificationCount > 0;
            }
        }

        /// <summary>
        /// Helper property for easier xaml bindings.
        /// </summary>		
        public string Helper_EmptyString { get; }
    }
}
