using System;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when the server's SSL certificate is not trusted.
    /// </summary>
    public class PellerelXSSLCertificateException : Exception
    {
        public PellerelXSSLCertificateException(string _Message, Exception _InnerException) : base(_Message, _InnerException)
        {
        }
    }
}
