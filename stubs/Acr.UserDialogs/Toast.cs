// Stand-in for Acr.UserDialogs' toasts: ToastConfig and ToastPosition. A toast stays in
// UserDialogs.Toasts, for the host to show, until its duration has passed.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Top,
        Bottom
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public ToastPosition Position { get; set; }
        public TimeSpan Duration { get; set; }
        public Color BackgroundColor { get; set; }
        public Color MessageTextColor { get; set; }
    }
}
