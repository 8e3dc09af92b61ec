/*
 * Exposes the main display's width, height, density and orientation as static properties, each
 * reading DeviceDisplay.MainDisplayInfo again on every access.
 */
using Xamarin.Essentials;

namespace BRARENEX.MobileBase.Essentials
{
	public static class DeviceInfoHelper
	{
		public static DisplayInfo MainDisplayInfo => DeviceDisplay.MainDisplayInfo;

		public static double DeviceWidth => MainDisplayInfo.Width;
		public static double DeviceHeight => MainDisplayInfo.Height;
		public static double DeviceDensity => MainDisplayInfo.Density;
		public static DisplayOrientation DeviceOrientation => MainDisplayInfo.Orientation;
	}
}
