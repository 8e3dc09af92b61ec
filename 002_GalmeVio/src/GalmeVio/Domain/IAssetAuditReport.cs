/*
 * Declares a coded record pairing a Barcode and Description with a 64-bit Count.
 */
namespace GalmeVio.Domain
{
	public interface IAssetAuditReport : ICodeEntity
	{
		string Barcode { get; set; }
		string Description { get; set; }
		long Count { get; set; }
	}
}
