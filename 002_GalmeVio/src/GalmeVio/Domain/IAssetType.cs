/*
 * Declares a coded record placed in a folder by numeric FolderId, with folder, parent folder and
 * preset class each held as a code and text pair, plus a nullable EstimatedLife and a non-nullable
 * IsLinear flag.
 */
using System;

namespace GalmeVio.Domain
{
	public interface IAssetType : ICodeEntity
	{
		long FolderId { get; set; }
		string Description { get; set; }
		string FolderCode { get; set; }
		string FolderDescription { get; set; }
		int? EstimatedLife { get; set; }
		string PresetClassCode { get; set; }
		string PresetClass { get; set; }
		string ParentFolderCode { get; set; }
		string ParentFolder { get; set; }
		/// <summary>
		/// The last change is held as separate nullable date and time values rather than one.
		/// </summary>
		DateTime? LastChangeDate { get; set; }
		DateTime? LastChangeTime { get; set; }
		string UserKey1 { get; set; }
		string UserKey2 { get; set; }
		bool IsLinear { get; set; }
	}
}
