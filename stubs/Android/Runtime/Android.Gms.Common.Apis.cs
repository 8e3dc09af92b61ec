// Stand-in for Android.Gms.Common.Apis of Google Play services (the namespace the code imports).
namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int Error = 13;
    }
}
