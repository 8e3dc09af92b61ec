/*
 * Wraps a data string with its endpoint, export time, user and last error.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IMcDisconnectedPayload
    {
        string Data { get; set; }
        string EndPoint { get; set; }
        string ExportDateTime { get; set; }
        string UserId { get; set; }
        string LastError { get; set; }
    }
}
