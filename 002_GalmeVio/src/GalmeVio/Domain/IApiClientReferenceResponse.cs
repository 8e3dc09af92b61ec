/*
 * Declares a response shape with settable code, type, auditType and url, plus a read-only
 * apiclientreference.
 */
namespace GalmeVio.Domain
{
    public interface IApiClientReferenceResponse
    {
        string code { get; set; }

        string type { get; set; }

        string auditType { get; set; }

        string url { get; set; }

        string apiclientreference { get; } 
    }
}
