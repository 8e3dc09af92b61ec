namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The response of a mobile API call: its success, its error and its value.
    /// </summary>
    public class JsonResponse : IJsonResponse
    {
        public JsonResponse()
        {
        }

        #region Members of IJsonResponse

        public string ApiClientReference { get; set; }

        /// <summary>
        /// Success defaults to false, so a response built without setting it reads as failed.
        /// </summary>
        public bool Success { get; set; }

        public string Error { get; set; }

        public object Value { get; set; }

        #endregion
    }
}
