namespace BRARENEX.MobileBase.RFID {

    /// <summary>
    /// Inventory and tag locating each have their own start and stop calls. StartTagLocator takes
    /// the ID of the tag to search for.
    /// </summary>
    public interface IRfidManager {

        /// <summary>
        /// Sets the new event listener.
        /// </summary>
        void SetEventListener(IRfidEventListener _EventListener);

        /// <summary>
        /// Connects to the device reader.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnects to the device reader.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Starts the inventory operation.
        /// </summary>
        void StartInventory();

        /// <summary>
        /// Stops the inventory operation.
        /// </summary>
        void StopInventory();

        /// <summary>
        /// Starts the tag locator operation.
        /// </summary>
        void StartTagLocator(string _TagId);

        /// <summary>
        /// Stops the tag locator operation.
        /// </summary>
        void StopTagLocator();

    }

}
