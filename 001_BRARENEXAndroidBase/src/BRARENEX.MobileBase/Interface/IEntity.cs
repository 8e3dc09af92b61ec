namespace BRARENEX.MobileBase.Interface {

    /// <summary>
    /// Code is settable by callers, while EntityTypeAbbr is read-only.
    /// </summary>
    public interface IEntity {

        /// <summary>
        /// The code of the entity, which must be unique for all entities of all types.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// An abbreviation which identifies the type of the item. This is prepended to item codes for the purposes of GUI management of things
        /// like recent lists.
        /// </summary>
        string EntityTypeAbbr { get; }

    }

}
