using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A problem action type record
    /// </summary>
    public class ProblemActionType : IProblemActionType, ICodeEntity
    {
        /// <summary>
        /// Action action type record code
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Descriptor
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// Preset class code
        /// </summary>
        [DataMapping("S_PresetClass")]
        public string PresetClassCode { get; set; }

        /// <summary>
        /// Preset class name
        /// </summary>
        [DataMapping("S_PresetClassName")]
        public string PresetClass { get; set; }

        /// <summary>
        /// Group name
        /// </summary>
        public string ActionTypeGroup { get; set; }
    }
}
