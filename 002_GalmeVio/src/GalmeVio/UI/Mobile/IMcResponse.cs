/*
 * JSON response that adds an error code, an IsRecordInUserDomain value and an entity code.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IMcResponse : IJsonResponse
    {
        int ErrorCode { get; set; }
        G.IsRecordInUserDomain IsInUserDomain { get; set; }
        string  EntityCode { get; set; }
    }
}
