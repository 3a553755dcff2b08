// Stand-in for Acr.UserDialogs' IProgressDialog and its loading dialog: it keeps its title,
// percentage and whether it is shown; UserDialogs.Showing lists the shown ones for the host.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        int PercentComplete { get; set; }
        bool IsShowing { get; }
        void Show();
    }

    internal class ProgressDialog : IProgressDialog
    {
        internal static readonly List<ProgressDialog> Shown = new List<ProgressDialog>();

        public ProgressDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public int PercentComplete { get; set; }
        public bool IsShowing { get; private set; }

        public void Show()
        {
            lock (Shown)
            {
                if (!IsShowing) Shown.Add(this);
                IsShowing = true;
            }
        }

        public void Hide()
        {
            lock (Shown)
            {
                Shown.Remove(this);
                IsShowing = false;
            }
        }

        public void Dispose()
        {
            Hide();
        }
    }
}
