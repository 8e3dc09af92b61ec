namespace GalmeVio.Domain
{
    /// <summary>
    /// Describes the contract to be implemented by WorkOrderProject entity.
    /// </summary>
    public interface IWorkOrderProject : ICodeEntity
    {
        string Description { get; set; }

        /// <summary>
        /// The folder is carried both by its code and by its description.
        /// </summary>
        string FolderCode { get; set; }

        string FolderDescription { get; set; }
    }
}
