/*
 * Lazily builds one shared Android device object on the first read of Current and returns that
 * same instance afterwards; a null value is reported as a NotImplementedException pointing to the
 * platform package.
 */
using System;
using Quavirel.Plugin.Device.Abstractions;

namespace Quavirel.Plugin.Device
{
	public static class CrossDevice
	{
		/// <summary>
		/// PublicationOnly lets concurrent first reads each build a DroidDevice, but only one is
		/// kept. A factory exception is not cached, so the next read tries again.
		/// </summary>
		static Lazy<IDevice> Implementation = new Lazy<IDevice>(() => CreateDevice(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

		public static IDevice Current
		{
			get
			{
				var ret = Implementation.Value;
				if (ret == null)
				{
					throw NotImplementedInReferenceAssembly();
				}
				return ret;
			}
		}

		static IDevice CreateDevice()
		{
			return new DroidDevice();
		}

		internal static Exception NotImplementedInReferenceAssembly()
		{
			return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the Quavirel.Plugin.Device package from your main application project in order to reference the platform-specific implementation.");
		}
	}
}
