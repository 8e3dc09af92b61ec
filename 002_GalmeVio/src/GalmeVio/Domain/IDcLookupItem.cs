/*
 * Declares a coded lookup entry with area, parent code, entity type and entity code strings.
 */
namespace GalmeVio.Domain
{
	public interface IDcLookupItem : ICodeEntity
	{
		string Area { get; set; }
		string ParentCode { get; set; }
		string EntityType { get; set; }
		string EntityCode { get; set; }
	}
}
