/*
 * Checks one runtime permission for an activity and, when it is missing, starts a request for it.
 * If Android asks for a rationale first, a custom dialog is shown before the request.
 * HasPermissions stores the permission in the static PermissionNeeded, and PermissionText maps
 * that value to the dialog's wording.
 */
using Android.Content.PM;
using Android.Gms.Common.Apis;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Gms.Vision;
using MobileBase;

namespace BRARENEX.AndroidBase.Helpers
{
    public static class PermissionHelper
    {
        #region Properties
        private static string PermissionNeeded { get; set; }
        private static string PermissionText
        {
            get
            {
                switch (PermissionNeeded)
                {
                    case Android.Manifest.Permission.ReadExternalStorage:
                        return "External Storage read";
                    case Android.Manifest.Permission.WriteExternalStorage:
                        return "External Storage edit";
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion

        #region Methods

        public static bool HasPermissions(Android.App.Activity _Activity, string _PermissionNeeded, int _RequestCode)
        {

            // Below API level 23 permissions are granted at install time, so the method reports
            // them as held.
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                return true;
            if (string.IsNullOrEmpty(_PermissionNeeded))
                return false;


            // Must be set before PermissionText is read for the dialog below.
            PermissionNeeded = _PermissionNeeded;

            if (ContextCompat.CheckSelfPermission(_Activity, _PermissionNeeded) == Permission.Granted)
                return true;

            if (_Activity.ShouldShowRequestPermissionRationale(_PermissionNeeded))
            {
                DisplayCustomDialog.Show(_Activity, "", PermissionText + " permissions required", "Request", "Cancel", IconType.info);
                // In this branch the request is sent only when the dialog's positive button is
                // clicked.
                DisplayCustomDialog.PositiveButtonClick += (_Sender, _Args) => 
                { 
                    _Activity.RequestPermissions(new string[1] {_PermissionNeeded }, _RequestCode);
                };
            }
            else
                _Activity.RequestPermissions(new string[1] { _PermissionNeeded }, _RequestCode);


            // Also false while a request is pending. The outcome arrives later through the
            // activity's permission result callback carrying _RequestCode.
            return false;

        }

        #endregion

    }
}
