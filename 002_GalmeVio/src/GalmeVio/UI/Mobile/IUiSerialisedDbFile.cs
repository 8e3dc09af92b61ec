namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Describes the information necessary to serialise a single recordset to disk.
    /// </summary>
    public interface IUiSerialisedDbFile
    {
        G.Entities Entity { get; set; }
        /// <summary>
        /// Entity and Page together place one page of records in its own file.
        /// </summary>
        int Page { get; set; }
        string Filename { get; set; }
        string TypeSuffix { get; set; }
        bool IsCreated { get; set; }
    }
}
