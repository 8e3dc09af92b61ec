namespace BRARENEX.MobileBase.RFID
{
    /// <summary>
    /// The attributes a tag converter extracts from a tag ID.
    /// </summary>
    public class TagAttributes
    {
        /// <summary>
        /// The text shown for the tag.
        /// </summary>
        public string TagDisplay { get; set; }

        /// <summary>
        /// Whether the tagged entity is audited.
        /// </summary>
        public bool Audited { get; set; }

        /// <summary>
        /// Whether the tag is left out of the list.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Whether the tagged entity is in the scope of the inventory.
        /// </summary>
        public MatchType MatchType { get; set; }

        /// <summary>
        /// Whether the tag can be selected.
        /// </summary>
        public Selection Selection { get; set; }
    }
}
