namespace BRARENEX.MobileBase.RFID {

    /// <summary>
    /// Connecting and Disconnecting are in-between states. DeviceNotFound and Unknown are distinct
    /// from Disconnected.
    /// </summary>
    public enum ConnectionStatus {
        Disconnected,
        Disconnecting,
        Connected,
        Connecting,
        DeviceNotFound,
        Unknown
    }

    /// <summary>
    /// Callbacks from an RFID manager. TagReceived carries the raw tag ID with its signal strength
    /// and seen count.
    /// </summary>
    public interface IRfidEventListener {

        /// <summary>
        /// Notify connection status change.
        /// </summary>
        void ConnectionStatusChanged(ConnectionStatus _Status);

        /// <summary>
        /// Notify trigger status change.
        /// Use to check if a specific button/toggle is currently on/off on some implementation context.
        /// </summary>
        void TriggerNotificationChanged(bool _TriggerPressed);

        /// <summary>
        /// Notify scanning status change.
        /// </summary>
        void ScanningStatusChanged(bool _Scanning);

        /// <summary>
        /// Notify tag read received.
        /// </summary>
        void TagReceived(string _TagId, int _Rssi, int _SeenCount);

        /// <summary>
        /// Notify percentage for tag locator use.
        /// </summary>
        void ProximityPercentReceived(int _Percent);

        /// <summary>
        /// Notify battery percentage received.
        /// </summary>
        void PowerPercentReceived(float _Percent);

        /// <summary>
        /// Notify an error ocuured in the manager.
        /// </summary>
        void ErrorOccurred(string _Error);

    }

}
