/*
 * Forwards reads from the static RfidReader to one replaceable listener and keeps the scan state
 * between calls. The single instance subscribes to the reader's trigger and tag events once, in
 * its private constructor. Inventory mode counts reads per tag since the last StartInventory.
 * Locate mode reports proximity for one tag id only. Both modes can run at once, and each tag read
 * is checked against both.
 */
using System.Collections.Generic;
using Android.Hardware;

namespace BRARENEX.MobileBase.RFID {

    /// <summary>
    /// The RFID manager of the app: connects to the reader chosen in the settings and passes its events to the listener.
    /// </summary>
    public sealed class RfidManager : IRfidManager {

        #region Fields

        /// <summary>
        /// Stays null until SetEventListener is called; every callback goes through ?. so events
        /// raised with no listener are dropped.
        /// </summary>
        private IRfidEventListener m_EventListener;
        private bool m_Inventory;
        private string m_LocateTagId;
        /// <summary>
        /// Holds the reads per tag id since StartInventory; StopInventory keeps them and only the
        /// next start clears them.
        /// </summary>
        private readonly Dictionary<string, int> m_SeenCounts = new Dictionary<string, int>();

        #endregion

        /// <summary>
        /// The manager instance.
        /// </summary>
        public static RfidManager Instance { get; } = new RfidManager();

        private RfidManager() {
            RfidReader.TriggerChanged += Reader_TriggerChanged;
            RfidReader.TagRead += Reader_TagRead;
        }

        public void SetEventListener(IRfidEventListener _EventListener) {
            m_EventListener = _EventListener;
        }

        public void Connect() {
            // When the settings choose no listener, DeviceNotFound is reported without Connecting
            // and the reader is never touched.
            if (new AppCommonSettings().RfidListener == AppCommonSettings.c_RfidListener_None) {
                m_EventListener?.ConnectionStatusChanged(ConnectionStatus.DeviceNotFound);
                return;
            }

            m_EventListener?.ConnectionStatusChanged(ConnectionStatus.Connecting);

            // The listener sees Connecting then Connected plus the battery percent, or Connecting
            // then DeviceNotFound.
            if (RfidReader.Connect()) {
                m_EventListener?.ConnectionStatusChanged(ConnectionStatus.Connected);
                m_EventListener?.PowerPercentReceived(RfidReader.BatteryPercent);
            }
            else {
                m_EventListener?.ConnectionStatusChanged(ConnectionStatus.DeviceNotFound);
            }
        }

        public void Disconnect() {
            m_EventListener?.ConnectionStatusChanged(ConnectionStatus.Disconnecting);
            RfidReader.Disconnect();
            // Both scan modes are cleared, so reads after a later reconnect are neither counted
            // nor located until a start call.
            m_Inventory = false;
            m_LocateTagId = null;
            m_EventListener?.ConnectionStatusChanged(ConnectionStatus.Disconnected);
        }

        public void StartInventory() {
            m_SeenCounts.Clear();
            m_Inventory = true;
            m_EventListener?.ScanningStatusChanged(true);
        }

        public void StopInventory() {
            m_Inventory = false;
            m_EventListener?.ScanningStatusChanged(false);
        }

        public void StartTagLocator(string _TagId) {
            m_LocateTagId = _TagId;
            m_EventListener?.ScanningStatusChanged(true);
        }

        public void StopTagLocator() {
            m_LocateTagId = null;
            m_EventListener?.ScanningStatusChanged(false);
        }

        private void Reader_TriggerChanged(bool _Pressed) {
            m_EventListener?.TriggerNotificationChanged(_Pressed);
        }

        private void Reader_TagRead(string _TagId, int _Rssi, int _Percent) {
            if (m_Inventory) {
                // TryGetValue leaves seen at 0 for a new tag, so three reads of one tag report
                // counts 1, 2 and 3.
                m_SeenCounts.TryGetValue(_TagId, out int seen);
                m_SeenCounts[_TagId] = ++seen;
                m_EventListener?.TagReceived(_TagId, _Rssi, seen);
            }

            // the tag to locate may be given as its EPC or as the ASCII text of it
            if (m_LocateTagId != null && (string.Equals(m_LocateTagId, _TagId, System.StringComparison.OrdinalIgnoreCase)
                                          || string.Equals(m_LocateTagId, _TagId.ToAscii(), System.StringComparison.OrdinalIgnoreCase))) {
                m_EventListener?.ProximityPercentReceived(_Percent);
            }
        }
    }
}
