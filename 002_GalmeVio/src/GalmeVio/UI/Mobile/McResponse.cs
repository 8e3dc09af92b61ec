namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The response of a mobile API call for an entity, with its error code and whether it is in the domain of the user.
    /// </summary>
    public class McResponse : JsonResponse, IMcResponse
    {
        public McResponse()
        {
        }

        #region Members of IMcResponse

        /// <summary>
        /// ErrorCode defaults to 0, and IsInUserDomain to the enum's zero value, until set.
        /// </summary>
        public int ErrorCode { get; set; }

        public G.IsRecordInUserDomain IsInUserDomain { get; set; }

        public string EntityCode { get; set; }

        #endregion
    }
}
