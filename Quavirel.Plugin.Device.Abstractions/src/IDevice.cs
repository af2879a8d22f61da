/*
 * Declares what the program can ask about the device: platform flags, hardware and OS names, app
 * identity and version, screen size and density, and network reachability. It also declares a pair
 * of calls that show and hide a network activity indicator. Every property is read-only, so
 * callers read values but cannot change them.
 */
namespace Quavirel.Plugin.Device.Abstractions
{
    public interface IDevice
    {
        #region Properties

        /// <summary>
        /// BaseDevice adds protected setters to most of these properties so that only subclasses
        /// can set them.
        /// </summary>
        bool IsDroid
        {
            get;
        }

        bool IsTouch
        {
            get;
        }

        bool IsWindows
        {
            get;
        }

        string Manufacturer
        {
            get;
        }

        string Model
        {
            get;
        }

        bool IsSimulator
        {
            get;
        }

        string OSName
        {
            get;
        }

        string OSVersion
        {
            get;
        }

        bool IsPhone
        {
            get;
        }

        bool IsTablet
        {
            get;
        }

        string Language
        {
            get;
        }

        string AppBundle
        {
            get;
        }

        string AppVersionNumber
        {
            get;
        }

        string AppVersionCode
        {
            get;
        }
        #endregion

        #region Screen
        /// <summary>
        /// The screen values are plain ints, and the interface gives no unit for them.
        /// </summary>
        int ScreenWidth
        {
            get;
        }

        int ScreenHeight
        {
            get;
        }

        int ScreenDensity
        {
            get;
        }
        #endregion

        #region Network
        /// <summary>
        /// The value is one of the four ENetworkStatus states.
        /// </summary>
        ENetworkStatus NetworkStatus
        {
            get;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Needed by iOS to display the network indicator.
        /// </summary>
        void RequestNetworkIndicator();

        /// <summary>
        /// Needed by iOS to hide the network indicator.
        /// </summary>
        void ReleaseNetworkIndicator();
        #endregion
    }
}
