using System;

namespace PelleRel.Common.Exceptions
{
    /// <summary>
    /// Raised when a file of a type the app cannot read is chosen.
    /// </summary>
    public class PelleRelXFileTypeException : Exception
    {
        public PelleRelXFileTypeException(string _Message) : base(_Message)
        {
        }
    }
}
