/*
 * Forwards barcode scans from the platform broadcast system to .NET event handlers. ClaimScanner
 * broadcasts a configuration intent asking the scanner service to deliver scan results as intents
 * with an action read from string resources. OnReceive catches each delivered intent, stores it
 * and raises ScanAction with it. ReleaseScanner broadcasts a separate finishing action.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace PelleRel.AndroidApp.Helpers
{
    /// <summary>
    /// Carries the raw received intent to ScanAction subscribers; the scan data stays in its extras
    /// for handlers to read.
    /// </summary>
    public class ReceiverDataEventArgs : EventArgs
    {
        #region Public properties

        public Intent Data { get; set; }

        #endregion

        #region Ctor
        public ReceiverDataEventArgs(Intent _Data)
        {
            Data = _Data;
        }

        #endregion
    }

    [BroadcastReceiver(Enabled = true)]
    public class ScannerHelper : BroadcastReceiver
    {
        #region Public events

        public event EventHandler<ReceiverDataEventArgs> ScanAction;

        #endregion

        #region Public Properties

        public string ScannerType { get; set; }
        public string ScannerAction { get; set; }

        #endregion

        #region Private Attributes

        /// <summary>
        /// Holds the most recent intent from OnReceive; it is null until the first broadcast
        /// arrives, and each new broadcast overwrites it.
        /// </summary>
        Intent Intent { get; set; }

        #endregion

        #region Ctor

        public ScannerHelper() { }

        public ScannerHelper(string _ScannerType)
        {
            ScannerType = _ScannerType;
        }

        #endregion

        #region Public methods

        

        public void ClaimScanner(Context _Context)
        {
            // this is the method to open triggering mode for trigger off problem
            // option 1: in your Activity OnResume function call this method and call ReleaseScanner method in OnPause function;
            Bundle properties = new Bundle();

            // The bundle switches intent output on and names the action that scanned data will be
            // broadcast with, taken from a string resource.
            properties.PutBoolean("DPR_DATA_INTENT", true);
            properties.PutString("DPR_DATA_INTENT_ACTION"
                , _Context.Resources.GetString(Resource.String.dataWedgeScannerInputIntent));

            var intent = new Intent(_Context.Resources.GetString(Resource.String.dataWedgeScannerApiIntent));

            // The whole bundle travels as a single extra whose key also comes from resources,
            // while the intent's own action addresses the scanner service's API.
            intent.PutExtra(_Context.Resources.GetString(Resource.String.dataWedgeScannerInput), properties);

            _Context.SendBroadcast(intent);
        }

        public void ReleaseScanner(Context _Context)
        {
            // Sends a bare intent with no extras; only its action, read from resources, tells the
            // service to finish.
            _Context.SendBroadcast(new Intent(_Context.Resources.GetString(Resource.String.dataWedgeScannerApiFinishIntent)));
        }

        #endregion

        #region Public methods

        public override void OnReceive(Context _Context, Intent _Intent)
        {
            Intent = _Intent;

            OnScanAction();
        }

        public void OnScanAction()
        {
            // Handlers receive the intent stored by the latest OnReceive, so calling this directly
            // re-raises the previous scan, or passes null if none has arrived yet; with no
            // subscribers nothing happens.
            ScanAction?.Invoke(this, new ReceiverDataEventArgs(Intent));
        }

        #endregion
    }
}
