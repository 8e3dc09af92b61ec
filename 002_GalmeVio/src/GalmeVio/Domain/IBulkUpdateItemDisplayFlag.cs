/*
 * Declares a coded flag with a Description and an integer Colour value.
 */
namespace GalmeVio.Domain
{
	public interface IBulkUpdateItemDisplayFlag : ICodeEntity
	{
		string Description { get; set; }
		int Colour { get; set; }
	}
}
