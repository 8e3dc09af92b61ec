using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single service note.
	/// </summary>
	public class ServiceNote : IServiceNote, ICodeEntity
    {
		/// <summary>
		/// Both mappings pass true, like the S_Code mapping of PurchaseOrderClass.
		/// </summary>
		[DataMapping("S_Code", true)]
		public string Code { get; set; }

		[DataMapping("S_Description", true)]
		public string Description { get; set; }
   }
}
