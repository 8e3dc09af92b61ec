/*
 * Declares a coded lookup entry with area, parent code and entity type strings and a numeric
 * folder id.
 */
namespace GalmeVio.Domain
{
	public interface IDcLookupFolderItem : ICodeEntity 
	{
		string Area { get; set; }
		string ParentCode { get; set; }
		string EntityType { get; set; }
		long Folderid { get; set; }
	}
}
