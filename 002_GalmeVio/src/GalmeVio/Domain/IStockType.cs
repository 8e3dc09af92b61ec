/*
 * Declares the contract for a stock type record. It is a coded entity via ICodeEntity, with a
 * description, folder and parent folder code-and-text pairs, two user keys, a preset class, an
 * integer-quantity flag and creation and change audit fields.
 */
using System;
using GalmeVio;
using GalmeVio.Domain;

namespace GalmeVio.Domain
{
    public interface IStockType : ICodeEntity
    {
        long FolderId { get; set; }
        string Description { get; set; }
        string FolderCode { get; set; }
        string FolderDescription { get; set; }
        string ParentFolderCode { get; set; }
        string ParentFolder { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string PresetClassCode { get; set; }
        string PresetClass { get; set; }
        bool IsUseIntegers { get; set; }
        DateTime? CreateDate { get; set; }
        string CreateUser { get; set; }
        string LastChUser { get; set; }
        /// <summary>
        /// The last change is split over two nullable DateTime properties, one for the date and one
        /// for the time.
        /// </summary>
        DateTime? LastChangeDate { get; set; }
        DateTime? LastChangeTime { get; set; }
    }
}
