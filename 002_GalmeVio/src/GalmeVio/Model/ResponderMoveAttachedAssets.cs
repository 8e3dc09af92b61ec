using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
	/// <summary>
	/// An object to hold data about the responder display status -
	/// used in the process of moving an asset with attachments.
	/// </summary>
	public class ResponderMoveAttachedAssets
	{
		/// <summary>
		/// Response Required status of the current responder.
		/// </summary>
		public bool IsResponseRequired
		{
			get
			{
				// Null or empty reads as false. The value is uppercased first, so "y" and "Y" both
				// count, while anything else such as "Yes" is false.
				if (string.IsNullOrEmpty(this.responseRequired)) return false;
				else return this.responseRequired.ToUpper().Equals("Y");
			}
		}

		/// <summary>
		/// Move Option Status of the current responder.
		/// </summary>
		public bool IsOptionMoveChildAssetsOn
		{
			get
			{
				if (string.IsNullOrEmpty(this.optionMoveChildAssets)) return false;
				else return this.optionMoveChildAssets.ToUpper().Equals("Y");
			}
		}

		/// <summary>
		/// Used to hold a reference to the attached asset list from the
		/// server when opening the responder for display on the client side.
		/// </summary>
		public List<string> AttachedAssets { get; set; }
		/// <summary>
		/// These lower-case properties hold the raw strings. The two Is… properties recompute from
		/// them on every read.
		/// </summary>
		public string responderId { get; set; }
		public string responseRequired { get; set; }
		public string optionMoveChildAssets { get; set; }
		public string areaChanged { get; set; }
		public string fieldChanged { get; set; }
		public string assetCode { get; set; }
		public string listOfAttachments { get; set; }
	}
}
