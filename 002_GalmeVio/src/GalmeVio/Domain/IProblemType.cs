/*
 * Declares a settable ICodeEntity contract whose members are strings or nullable DateTime values,
 * except FolderId. FolderId is a non-nullable long, so it is the one member that cannot express
 * absence.
 */
using System;
namespace GalmeVio.Domain
{
    public interface IProblemType:ICodeEntity {
        long FolderId { get; set; }
		string Description { get; set; }
		string FolderCode { get; set; }
		string FolderDescription { get; set; }
		string PresetClassCode { get; set; }
		string PresetClass { get; set; }
		string ParentFolderCode { get; set; }
		string ParentFolder { get; set; }
		string EscalationCode { get; set; }
		string Escalation { get; set; }
		/// <summary>
		/// Date and time of the last change are two separate DateTime? values. Either may be null
		/// on its own, so code that needs a single moment must combine and check both.
		/// </summary>
		DateTime? LastChangeDate { get; set; }
		DateTime? LastChangeTime { get; set; }
		string DefaultEngineer { get; set; }
		string DefaultEngineerName { get; set; }
		string ActionTypeGroup { get; set; }
		DateTime? CreateDate { get; set; }
		string CreateUser { get; set; }
		string LastChUser { get; set; }
		string Notify { get; set; }
		string NotifyName { get; set; }
		string Priority { get; set; }
		string PriorityName { get; set; }
		string UserKey1 { get; set; }
		string UserKey2 { get; set; }
	}
}
