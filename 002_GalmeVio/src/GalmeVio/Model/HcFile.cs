using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A file, as an object. Code is the path name including the filename, or simply the filename.
    /// </summary>
    public class HcFile : ICodeEntity
    {
        /// <summary>
        /// The filename or full path name.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// The file description.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// The filename.
        /// </summary>
        public string Filename { get; set; }
        
        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        public int Filesize { get; set; }
        
        /// <summary>
        /// The file URI if it is a URL, could be null.
        /// </summary>
        public string FileUri { get; set; }
    }
}
