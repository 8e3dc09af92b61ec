using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents the components of a purchase order.
	/// </summary>
	public class PurchaseOrderComponents : IPurchaseOrderComponents, ICodeEntity
	{
      /// <summary>
      /// Unique ID
      /// </summary>
		[DataMapping("S_Code", true)]
		public string Code { get; set; }
   }
}
