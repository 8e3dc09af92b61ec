using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A "Preset Class" data record
    /// </summary>
    public class PresetClasses : ICodeEntity
    {
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }
    }
}
