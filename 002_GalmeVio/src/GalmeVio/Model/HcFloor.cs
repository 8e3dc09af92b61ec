using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// The Floor tag.
    /// </summary>
    public class HcFloor : IHcFloor
    {
        /// <summary>
        /// (S_Code) The Floor code.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// (S_Description) The Floor description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }
    }
}
