/*
 * Drives the single-tag locator screen. Once the presenter is registered with RfidManager, a
 * trigger press starts locating the tag id given at construction and a release stops it. Each
 * proximity reading is forwarded to the view together with the highest reading so far. Connection
 * status, scan status and errors pass straight to the view, while tag reads and battery level are
 * ignored. Connect and disconnect failures are not caught here and reach the caller.
 */
using System;
using System.Linq;

namespace BRARENEX.MobileBase.RFID
{
   public class RfidTagLocatorPresenter : IRfidEventListener
    {
        public const string c_ReadyToScan = "Ready to scan.";
        public const string c_Disconnected = "Disconnected";
        public const string c_StartedScanning = "Started scanning.";
        public const string c_StoppedScanning = "Stopped scanning.";
        public const string c_TryingToConnect = "Trying to connect";
        public const string c_Locating = "Locating...";
        public const string c_Ready = "Ready.";

        protected IRfidLocatorTagView View;
        /// <summary>
        /// Starts at 0 and only grows for the presenter's lifetime, without a reset between trigger
        /// presses. Readings of 20, 55 and 30 report maxima of 20, 55 and 55.
        /// </summary>
        protected int MaxProximityPercent;
        public String TagId { get; }
        public TagAttributes TagAttributes { get; }

        public RfidTagLocatorPresenter(IRfidLocatorTagView _View,IRfidTagConverter _TagConverter ,String _TagId)
        {
            View = _View;
            this.TagId = _TagId;
            // Attributes are extracted once and stay null when no converter is supplied.
            this.TagAttributes = _TagConverter?.ExtractAttributes(_TagId);
        }

        public void SetAsRfidListener()
        {
            RfidManager.Instance.SetEventListener(this);
        }

        public void ActionAttemptToConnectDevice()
        {
            RfidManager.Instance.Connect();
        }

        public void ActionAttemptToDisconnectDevice()
        {
            RfidManager.Instance.Disconnect();
        }

        #region events
        void IRfidEventListener.ConnectionStatusChanged(ConnectionStatus _Status)
        {
            View.NotifyConnectionChanged(_Status);
        }

        void IRfidEventListener.TriggerNotificationChanged(bool _TriggerPressed)
        {
            if (_TriggerPressed)
            {
                RfidManager.Instance.StartTagLocator(TagId);
            }
            else
            {
                RfidManager.Instance.StopTagLocator();
            }
        }

        void IRfidEventListener.ScanningStatusChanged(bool _Scanning)
        {
            View.NotifyScanningStatusChanged(_Scanning);
        }

        void IRfidEventListener.TagReceived(string _TagId, int _Rssi, int _SeenCount)
        {
            // not interested
        }

        void IRfidEventListener.ProximityPercentReceived(int _Percent)
        {
            // The view gets the current reading and the running peak, so it can show both how
            // close the tag is now and the closest it has been.
            MaxProximityPercent = Math.Max(_Percent, MaxProximityPercent);
            View.ProximityPercentReceived(_Percent, MaxProximityPercent);
        }

        void IRfidEventListener.PowerPercentReceived(float _Percent)
        {
            // not interested
        }

        void IRfidEventListener.ErrorOccurred(String _Error)
        {
            View.NotifyErrorOccurred(_Error);
        }
        #endregion
    }
}
