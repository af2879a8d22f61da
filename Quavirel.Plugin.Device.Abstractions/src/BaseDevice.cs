/*
 * Describes the device and app through IDevice. Most values are auto-properties with protected
 * setters, so only a subclass can fill them in, usually once. Language, NetworkStatus and the two
 * network indicator calls are abstract, so each subclass works them out for its platform. Callers
 * hold an IDevice and read values without knowing which subclass is behind it.
 */
namespace Quavirel.Plugin.Device.Abstractions
{
    public abstract class BaseDevice : IDevice
    {
        #region Constructors
        /// <summary>
        /// Does nothing, so each settable property keeps its default (false, null or 0) until a
        /// subclass assigns it.
        /// </summary>
        protected BaseDevice()
        {
        }
        #endregion

        #region Public Members

        public bool IsDroid
        {
            get;
            protected set;
        }

        public bool IsTouch
        {
            get;
            protected set;
        }

        public bool IsWindows
        {
            get;
            protected set;
        }

        public string Manufacturer
        {
            get;
            protected set;
        }

        public string Model
        {
            get;
            protected set;
        }

        public bool IsSimulator
        {
            get;
            protected set;
        }

        public string OSName
        {
            get;
            protected set;
        }

        public string OSVersion
        {
            get;
            protected set;
        }

        public bool IsPhone
        {
            get;
            protected set;
        }

        public bool IsTablet
        {
            get;
            protected set;
        }

        /// <summary>
        /// Abstract, unlike the stored properties, so the subclass works out the language on each
        /// read.
        /// </summary>
        public abstract string Language
        {
            get;
        }

        public string AppBundle
        {
            get;
            protected set;
        }

        public string AppVersionNumber
        {
            get;
            protected set;
        }

        public string AppVersionCode
        {
            get;
            protected set;
        }

        /// <summary>
        /// Width, height and density stay 0 until a subclass sets them.
        /// </summary>
        public int ScreenWidth
        {
            get;
            protected set;
        }

        public int ScreenHeight
        {
            get;
            protected set;
        }

        public int ScreenDensity
        {
            get;
            protected set;
        }

        /// <summary>
        /// Abstract like Language, so each read asks the subclass for the current status instead of
        /// a stored value.
        /// </summary>
        public abstract ENetworkStatus NetworkStatus
        {
            get;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Paired with ReleaseNetworkIndicator below; each subclass decides what showing the
        /// indicator does on its platform.
        /// </summary>
        public abstract void RequestNetworkIndicator();

        public abstract void ReleaseNetworkIndicator();
        #endregion
    }
}
