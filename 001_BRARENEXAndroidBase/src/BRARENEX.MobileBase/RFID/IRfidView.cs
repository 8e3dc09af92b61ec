using System.Threading.Tasks;
using MobileBase;

namespace BRARENEX.MobileBase.RFID {
    /// <summary>
    /// View side of the inventory screen. Unlike the listener, tags arrive as RfidTagViewModel
    /// rather than raw ID and counts. The dialog call is awaited for the user's yes or no.
    /// </summary>
    public interface IRfidInventoryView {

        /// <summary>
        /// Notifies connection change.
        /// </summary>
        void NotifyConnectionChanged(ConnectionStatus _Status);

        /// <summary>
        /// Notifies scanning status change.
        /// </summary>
        void NotifyScanningStatusChanged(bool _Scanning);

        /// <summary>
        /// Notifies device battery status change.
        /// </summary>
        void NotifyBatteryStatusChanged(float _Power);

        /// <summary>
        /// Notifies for every tag usually to progressively update collection/list.
        /// Usually used for many-tag-at-a-time inventory mode.
        /// </summary>
        void NotifyTagReceived(RfidTagViewModel _Tag);

        /// <summary>
        /// Navigate to the tag locator.
        /// </summary>
        void NavigateToTagLocator(string _TagId);

        /// <summary>
        /// Notify an error ocuured in the manager.
        /// </summary>
        void NotifyErrorOccurred(string _Error);

        /// <summary>
        /// Shows a dialog and returns the user's answer.
        /// </summary>
        Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, 
            string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, IconType _IconType);

        /// <summary>
        /// Navigate to create new entity
        /// </summary>
        void NavigateToCreateEntity(RfidTagViewModel _Tag);

    }

    /// <summary>
    /// The proximity callback also passes a maximum, so the view scales the percentage against it
    /// rather than against a fixed 100.
    /// </summary>
    public interface IRfidLocatorTagView {

        /// <summary>
        /// Notifies connection change.
        /// </summary>
        void NotifyConnectionChanged(ConnectionStatus _Status);

        /// <summary>
        /// Notifies scanning status change.
        /// </summary>
        void NotifyScanningStatusChanged(bool _Scanning);

        /// <summary>
        /// Notifies for proximity percent.
        /// </summary>
        void ProximityPercentReceived(int _Percent, int _MaxPercent);

        /// <summary>
        /// Notify an error ocuured in the manager.
        /// </summary>
        void NotifyErrorOccurred(string _Error);
    }

}
