using System;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when the user cannot be signed in (e.g. a server version the app does not support).
    /// </summary>
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string _Message) : base(_Message)
        {
        }

        public AuthenticationException(string _Message, Exception _InnerException) : base(_Message, _InnerException)
        {
        }
    }
}
