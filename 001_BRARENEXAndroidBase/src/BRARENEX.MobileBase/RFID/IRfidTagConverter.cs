namespace BRARENEX.MobileBase.RFID {

    /// <summary>
    /// Unknown is the first member and so is the default value.
    /// </summary>
    public enum MatchType {
        Unknown,
        OutOfScope,
        InScope
    }

    /// <summary>
    /// Turns a raw tag ID string into TagAttributes.
    /// </summary>
    public interface IRfidTagConverter {

        /// <summary>
        /// Extracts the attributes of the tag ID.
        /// </summary>
        TagAttributes ExtractAttributes(string _TagId);
    }

}
