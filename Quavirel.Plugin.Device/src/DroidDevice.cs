/*
 * Fills the shared device description from Android display metrics and build constants at
 * construction. App identity fields are filled once a Context is assigned. NetworkStatus and
 * Language read through that Context on each call, so it must be set first.
 */
using System;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Quavirel.Plugin.Device.Abstractions;
using Android.Content.Res;
using Android.Util;
using Android.Content;

namespace Quavirel.Plugin.Device
{
  public class DroidDevice : BaseDevice 
  {
    private Context _context;

    public DroidDevice()
    {
      var displayInfo = Resources.System.DisplayMetrics;
      ScreenWidth = displayInfo.WidthPixels;
      ScreenHeight = displayInfo.HeightPixels;
      ScreenDensity = (int)displayInfo.DensityDpi;
      IsDroid = true;
      IsTouch = false;
      OSName = String.Format("{0} - {1}", Build.VERSION.Codename, (int)Build.VERSION.SdkInt);
      OSVersion = Build.VERSION.Release;
      Manufacturer = Build.Manufacturer;
      Model = Build.Model;
      IsSimulator = Build.Product.Equals("google_sdk");

      // Gives the diagonal in inches from pixels divided by dpi. For example, 1080x1920 at 480 dpi
      // is 2.25 by 4, about 4.6, so the device is a phone. 1600x2560 at 320 dpi is about 9.4, so
      // it is a tablet.
      var screenDiagonal = Math.Sqrt( Math.Pow(ScreenWidth / (double)ScreenDensity, 2) + Math.Pow(ScreenHeight / (double)ScreenDensity, 2) );
      IsTablet = screenDiagonal >= 7;
      IsPhone = !IsTablet;
    }

    public Context Context
    {
      get { return _context; }
      // Every assignment re-reads package info. Assigning null returns early, so earlier app
      // values stay.
      set
      {
        _context = value;
        SetContextBasedProperties();
      }
    }

    public override ENetworkStatus NetworkStatus
    {
      get
      {
        // If Context is null, this line throws.
        var connectivityManager = (ConnectivityManager)Context.GetSystemService(Context.ConnectivityService);
        var activeConnection = connectivityManager?.ActiveNetworkInfo;

        if (activeConnection != null && activeConnection.IsAvailable && activeConnection.IsConnected)
        {
          // Roaming counts as WWAN even on Wi-Fi, and every non-Wi-Fi type counts as WWAN.
          return activeConnection.IsRoaming || activeConnection.Type != ConnectivityType.Wifi
                 ? ENetworkStatus.ReachableViaWWAN
                 : ENetworkStatus.ReachableViaWIFI;
        }

        return ENetworkStatus.NotAvailable;
      }
    }

    public override string Language => Context?.Resources?.Configuration?.Locale?.Language;

    public override void RequestNetworkIndicator()
    {
      //no-op
    }

    public override void ReleaseNetworkIndicator()
    {
      //no-op
    }

    void SetContextBasedProperties()
    {
      if (Context == null) return;

      AppBundle = Context.PackageName;

      var info = Context.PackageManager.GetPackageInfo(Context.PackageName, new PackageInfoFlags());

      // A missing or empty version name becomes "0.0".
      if (info != null && !String.IsNullOrEmpty(info.VersionName)) AppVersionNumber = info.VersionName;
      else AppVersionNumber = "0.0";

      if (info != null) AppVersionCode = info.VersionCode.ToString();
      else AppVersionCode = "1";
    }
  }
}
