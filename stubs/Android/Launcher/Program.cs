// Console launcher of the Android stand-in: starts MINDA Pasture as Android would, prints its screen, and reads
// commands from standard input (click ID, type ID TEXT, item ID N, check ID, dialog positive|negative, back,
// offline, online, show, quit). The app's data folder is the setting ANDROID_DATA_DIR (default ./android-data).
using System;
using Android.Runtime;
using DORVIREN.MINDAPasture.Android;

namespace Launcher
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var folder = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR") ?? "android-data";
            var device = Device.Start(typeof(PastureApplication).Assembly, folder, Console.Out);
            Console.Write(device.Screen());
            string line;
            while (device.Top != null && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!device.Execute(line))
                    break;
                Console.Write(device.Screen());
            }
        }
    }
}
