/*
 * Holds one work order project as mapped fields: its code and description, plus the folder it sits
 * in by id, code and name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GalmeVio;
using GalmeVio.Domain;


namespace GalmeVio.Model
{
    /// <summary>
    /// Work Order Project data
    /// </summary>
    public class WorkOrderProject : IWorkOrderProject, ICodeEntity
    {

        /// <summary>
        /// FolderId is a non-nullable long, so an unfilled record reads 0, not null.
        /// </summary>
        [DataMapping("L_Folder")] 
        public long FolderId { get; set; }


        [DataMapping("S_Code")] 
        public string Code { get; set; }


        [DataMapping("S_Description")] 
        public string Description { get; set; }


        [DataMapping("S_FolderCode")] 
        public string FolderCode { get; set; }


        [DataMapping("S_FolderName")] 
        public string FolderDescription { get; set; }

    }
}
