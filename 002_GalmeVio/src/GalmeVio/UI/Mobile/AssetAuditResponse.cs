namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The response of an asset audit; its value is the audited asset.
    /// </summary>
    public class AssetAuditResponse : McResponse
    {
        /// <summary>
        /// Adds nothing to McResponse; the audited asset travels in the inherited object Value.
        /// </summary>
        public AssetAuditResponse()
        {
        }
    }
}
