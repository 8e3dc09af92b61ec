using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single standard list item.
	/// </summary>
	public class StdListItem : IGarveviaStatus, ICodeEntity
	{
		/// <summary>
		/// StdListItem carries no DataMapping attributes, unlike StdListType.
		/// </summary>
		public string StdListCode { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
	}

	/// <summary>
	/// Model class that represents a single standard list.
	/// This is the richest standard list that is consumed by both server and client code.
	/// </summary>
	public class StdListType : IGarveviaStatus, ICodeEntity
	{
		[DataMapping("S_Code")]
		public string Code { get; set; }

		[DataMapping("S_Description")]
		public string Description { get; set; }

		/// <summary>
		/// Children is not initialised and stays null until assigned.
		/// </summary>
		public List<StdListItem> Children { get; set; }
	}
}
