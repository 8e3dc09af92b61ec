using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single purchase order class.
	/// </summary>
	public class PurchaseOrderClass : IPurchaseOrderClass, ICodeEntity
	{
		/// <summary>
		/// Unlike PurchaseOrder, this S_Code mapping passes true as the second DataMapping
		/// argument.
		/// </summary>
		[DataMapping("S_Code", true)]
		public string Code { get; set; }
   }
}
