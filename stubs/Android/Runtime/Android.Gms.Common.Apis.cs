// Stand-in for Android.Gms.Common.Apis of Google Play services (the namespace the code imports).
namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes { }
}
