// Stand-in for Xamarin.Essentials' Browser: there is no browser here, so the address it was asked
// to open is written to the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("Browser: " + uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }
}
