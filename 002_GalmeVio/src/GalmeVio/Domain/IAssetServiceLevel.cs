/*
 * Declares a coded record whose only added member is a settable Description.
 */
namespace GalmeVio.Domain
{
	public interface IAssetServiceLevel : ICodeEntity 
	{
		string Description { get; set; }
	}
}
