using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// A flag to indicate if the property is fully writable from a bulk update/import.
    /// </summary>
    public class CanUpdate : Attribute
    {
        /// <summary>
        /// The parameterless form leaves fieldWidth at zero.
        /// </summary>
        public CanUpdate()
        {
        }

        public CanUpdate(int maxlength)
        {
            fieldWidth = maxlength;
        }

        private int fieldWidth;
    }
}
