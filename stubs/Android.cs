// Stand-in for Xamarin.Android (not available here): only what DroidDevice calls, as a plain
// device whose screen, build, package, locale and network the platform head or a test sets.
using System.Collections.Generic;

namespace Android.Util
{
    /// <summary>
    /// Plain settable classes that describe one fixed device: screen, build, locale, package and
    /// network values come from properties a host sets, not from the system.
    /// </summary>
    public enum DisplayMetricsDensity
    {
        Medium = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480
    }

    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xxhigh;
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24
    }

    public static class Build
    {
        public static string Manufacturer { get; set; } = "Generic";
        public static string Model { get; set; } = "Console";
        public static string Product { get; set; } = "console";

        public static class VERSION
        {
            public static string Codename { get; set; } = "REL";
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.N;
            public static string Release { get; set; } = "7.0";
        }
    }
}

namespace Java.Util
{
    public class Locale
    {
        public Locale(string language)
        {
            Language = language;
        }

        public string Language { get; }
    }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources
    {
        public static Resources System { get; set; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; set; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; set; } = new Configuration();
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        public Dictionary<string, PackageInfo> Installed { get; } = new Dictionary<string, PackageInfo>();

        /// <summary>
        /// An unknown package name gives null here, while Android's GetPackageInfo throws
        /// PackageManager.NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
            => Installed.TryGetValue(packageName, out var info) ? info : null;
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9
    }

    public class NetworkInfo
    {
        public bool IsAvailable { get; set; }
        public bool IsConnected { get; set; }
        public bool IsRoaming { get; set; }
        public ConnectivityType Type { get; set; }
    }

    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo { get; set; }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public string PackageName { get; set; }
        public Android.Content.PM.PackageManager PackageManager { get; set; } = new Android.Content.PM.PackageManager();
        public Android.Content.Res.Resources Resources { get; set; } = new Android.Content.Res.Resources();
        public Android.Net.ConnectivityManager Connectivity { get; set; } = new Android.Net.ConnectivityManager();

        /// <summary>
        /// Any service name other than connectivity gives null here; Android's Context also returns
        /// its other system services.
        /// </summary>
        public object GetSystemService(string name) => name == ConnectivityService ? Connectivity : null;
    }
}
