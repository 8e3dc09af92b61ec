/*
 * Declares the settable string Code that many of the other domain interfaces here inherit.
 */
namespace GalmeVio.Domain
{
	public interface ICodeEntity
	{
		string Code { get; set; }
	}
}
