using System;
using System.Net;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when a call to the Garvevia web API fails; carries the HTTP status the server answered.
    /// </summary>
    public class GarveviaWebApiException : Exception
    {
        /// <summary>
        /// Gets the HTTP status code the server answered
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; }

        public GarveviaWebApiException(string _Message) : base(_Message)
        {
        }

        public GarveviaWebApiException(HttpStatusCode _HttpStatusCode, string _Message) : base(_Message)
        {
            HttpStatusCode = _HttpStatusCode;
        }

        public GarveviaWebApiException(string _Message, Exception _InnerException) : base(_Message, _InnerException)
        {
        }
    }
}
