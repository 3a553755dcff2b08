// Stand-in for the UWP head's process: starts the app on the data folder (the argument, else
// PRISANIX_DATA_DIR, else one under the user's local application data) and reads the user's
// commands from the console: show, tap X, type X text, key K, answer A, pick PATH, quit.
using System;
using System.Linq;

namespace UwpHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var driver = Host.Start(args.FirstOrDefault());
            Console.WriteLine($"Data folder: {driver.DataDir}");
            Console.Write(driver.Show());
            string line;
            while (!driver.Exited && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Console.Write(driver.Run(line));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
            }
        }
    }
}
