namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// WebAPI that talks to HC Mobile encapsulates all responses
    /// in an object with the following signature.
    /// </summary>
    /// <remarks>Adding a collection here because the Batch Service
    /// responds to multiple requests but will only return one response.
    /// The same generic HC Smart/HC Mobile WebAPI is used for all HC Smart
    /// implementations (with at least a different Connection String!), so
    /// we don't possible have the option of using a different endpoint
    /// per product...</remarks>
    public interface IJsonResponse
    {
        string ApiClientReference { get; set; }
        bool Success { get; set; }
        string Error { get; set; }
        /// <summary>
        /// Value is typed as object, so any result shape can be returned, and readers must know
        /// what shape to cast it to.
        /// </summary>
        object Value { get; set; }
    }
}
