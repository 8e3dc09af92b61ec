// Stand-in for Xamarin.Essentials DeviceInfo, DeviceDisplay and AppInfo: plain fixed values of one phone and of the app.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Every value is fixed in this stub, whereas Xamarin.Essentials reads them from the running
    /// device.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Manufacturer => "Google";
        public static string Model => "Pixel 5";
        public static string Name => "Pixel 5";
        public static string VersionString => "11";
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public readonly struct DevicePlatform
    {
        private readonly string m_Name;
        private DevicePlatform(string _Name) { m_Name = _Name; }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform _Left, DevicePlatform _Right) => _Left.Equals(_Right);
        public static bool operator !=(DevicePlatform _Left, DevicePlatform _Right) => !_Left.Equals(_Right);
        public override bool Equals(object _Other) => _Other is DevicePlatform other && other.m_Name == m_Name;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
        public override string ToString() => m_Name ?? string.Empty;
    }

    public readonly struct DeviceIdiom
    {
        private readonly string m_Name;
        private DeviceIdiom(string _Name) { m_Name = _Name; }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static bool operator ==(DeviceIdiom _Left, DeviceIdiom _Right) => _Left.Equals(_Right);
        public static bool operator !=(DeviceIdiom _Left, DeviceIdiom _Right) => !_Left.Equals(_Right);
        public override bool Equals(object _Other) => _Other is DeviceIdiom other && other.m_Name == m_Name;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
        public override string ToString() => m_Name ?? string.Empty;
    }

    /// <summary>
    /// Only Physical exists here; Xamarin.Essentials also has Virtual and Unknown.
    /// </summary>
    public enum DeviceType { Physical }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed portrait screen here; Xamarin.Essentials reports the device's current display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double _Width, double _Height, double _Density, DisplayOrientation _Orientation)
        {
            Width = _Width;
            Height = _Height;
            Density = _Density;
            Orientation = _Orientation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
    }

    public enum DisplayOrientation { Portrait }

    /// <summary>
    /// Fixed values here; Xamarin.Essentials reads them from the app's package.
    /// </summary>
    public static class AppInfo
    {
        public static string Name => "PelleRel";
        public static string VersionString => "1.0.0";
        public static string BuildString => "1";
    }
}
