using GalmeVio.Domain;
using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// Database file stuff.
    /// </summary>
    public class GarveviaFiles : IFiles, ICodeEntity
    {
        /// <summary>
        /// (S_CreatedBy) User who created file.
        /// </summary>
        [DataMapping("S_CreatedBy")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// (D_DateCreated) Date file was created.
        /// </summary>
        [DataMapping("D_DateCreated")]
        public DateTime? DateCreated { get; set; }

        /// <summary>
        /// (D_DateModified) Date file was modified.
        /// </summary>
        [DataMapping("D_DateModified")]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// (L_FileId) File ID.
        /// </summary>
        [DataMapping("L_FileId")]
        public string FileId { get; set; }

        /// <summary>
        /// (S_FileName) File name.
        /// </summary>
        [DataMapping("S_FileName")]
        public string FileName { get; set; }

        /// <summary>
        /// (L_FileSize) File size.
        /// </summary>
        [DataMapping("L_FileSize")]
        public int? FileSize { get; set; }

        /// <summary>
        /// (S_ModifiedBy) Login name of modifier.
        /// </summary>
        [DataMapping("S_ModifiedBy")]
        public string ModifiedBy { get; set; }

        /// <summary>
        /// (T_TimeCreated) The time the file was created.
        /// </summary>
        [DataMapping("T_TimeCreated")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? TimeCreated { get; set; }

        /// <summary>
        /// (T_TimeModified) The time the file was modified.
        /// </summary>
        [DataMapping("T_TimeModified")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? TimeModified { get; set; }

        /// <summary>
        /// (S_EntityType) Entity type.
        /// </summary>
        [DataMapping("S_EntityType")]
        public string EntityType { get; set; }

        /// <summary>
        /// (S_EntityCode) Entity Code.
        /// </summary>
        [DataMapping("S_EntityCode")]
        public string EntityCode { get; set; }

        /// <summary>
        /// (Y_Image) Is it an image?
        /// </summary>
        [DataMapping("Y_Image")]
        public string IsImage { get; set; }

        /// <summary>
        /// The url for an Azure image.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The item Code for Azure.
        /// </summary>
        public string Code { get; set; }
    }
}
