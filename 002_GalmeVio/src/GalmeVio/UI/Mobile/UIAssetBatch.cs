using System;
using System.Diagnostics;

namespace GalmeVio.UI.Mobile
{
	/// <summary>
	/// Display UI Asset class.
	/// </summary>
	public class UIAssetBatch : UIAsset
	{
		/// <summary>
		/// Empty constructor.
		/// </summary>
		public UIAssetBatch()
		{
		}

		/// <summary>
		/// Constructor for copy (e.g. cloning).
		/// </summary>
		public UIAssetBatch(UIAssetBatch toCopy)
			: base(toCopy)
		{
			actualDate = null;
			// The base constructor has already copied ActualDateTime, so it can be read here. The
			// default constructor leaves the date null.
			if (ActualDateTime != null)
			{
				actualDate = HcGlobalTools.SetDate(ActualDateTime);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DateTime? actualDate;

		public DateTime? DTActualDateTime => actualDate;
	}
}
