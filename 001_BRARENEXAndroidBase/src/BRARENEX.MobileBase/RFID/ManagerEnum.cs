/*
 * Declares three selection states an entity can be reported in.
 */
namespace BRARENEX.MobileBase.RFID {

    public enum Selection {
        selectable,
        unselectable,
        EntityUnknown
    }
}
