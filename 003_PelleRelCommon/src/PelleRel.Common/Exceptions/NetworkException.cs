using System;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when there is no network connection to the Garvevia server.
    /// </summary>
    public class NetworkException : Exception
    {
        public NetworkException(string _Message) : base(_Message)
        {
        }
    }
}
