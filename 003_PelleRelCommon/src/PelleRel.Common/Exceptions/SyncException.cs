using System;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when a synchronisation with the Garvevia server fails.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException(string _Message) : base(_Message)
        {
        }
    }
}
