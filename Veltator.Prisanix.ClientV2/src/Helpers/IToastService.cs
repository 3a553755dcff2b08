/*
 * Declares two ShowToast overloads, one with an explicit duration; in both, isError defaults to
 * false.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface IToastService
    {
        void ShowToast(string message, bool isError = false);

        void ShowToast(string message, TimeSpan duration, bool isError = false);
    }
}
