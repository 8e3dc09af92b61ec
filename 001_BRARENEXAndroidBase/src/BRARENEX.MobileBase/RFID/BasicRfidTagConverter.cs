namespace BRARENEX.MobileBase.RFID {

    /// <summary>
    /// Tag converter that knows nothing of the entities: the tag is shown as its ASCII text when it is one, else as its hexadecimal ID.
    /// </summary>
    public class BasicRfidTagConverter : IRfidTagConverter {

        public TagAttributes ExtractAttributes(string _TagId) {
            return new TagAttributes {
                TagDisplay = _TagId.IsAscii() ? _TagId.ToAscii() : _TagId,
                MatchType = MatchType.Unknown,
                Selection = Selection.selectable
            };
        }
    }
}
