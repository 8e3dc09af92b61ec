/*
 * Groups enums used across the app under a Constants class that has no other members. They cover
 * the tab kinds on view and edit screens, barcode lookup outcomes, message severity and screen
 * operation mode.
 */
namespace PelleRel.Common.Utils
{
    public class Constants
    {
        public Constants() { }

        public enum ViewEditTabsType
        {
            details,
            actions,
            preset,
            attach,
            notes,
            safetynote,
            servicenote,
            audit,
            adjustment
        }

        /// <summary>
        /// Unknown is the first member, so an unset BarcodeState or OperationMode reads as Unknown.
        /// </summary>
        public enum BarcodeState
        {
            Unknown,
            InUseAndInsideDomain,
            InUseButOutsideDomain,
            InUseInMultipleEntities
        }

        public enum MessageType
        {
            Normal,
            Warning,
            Error
        }

        public enum OperationMode
        {
            Unknown,
            Create,
            View,
            Edit
        }
    }
}
