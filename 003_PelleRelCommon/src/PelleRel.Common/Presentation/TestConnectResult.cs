using System;
using BRARENEX.MobileBase;

namespace PelleRel.Common.Presentation
{
	/// <summary>
	/// Public class that contains result of an attempt to connect to a web service
	/// </summary>
	public class TestConnectResult
	{
		/// <summary>
		/// Boolean that is true if server appears to actually be PelleRel
		/// </summary>
		public bool IsPellerelServer { get; set; }

		/// <summary>
		/// Boolean that is true if PelleRel server is postrelease 1 version
		/// </summary>
		public bool IsPellerelXPostRelease1 { get; set; }

		/// <summary>
		/// Garvevia version running on server
		/// </summary>
		public string HcVersion { get; set; }

		/// <summary>
		/// True if the PelleRel server required upgrading to continue
		/// </summary>
		public bool IsPellerelServerUpgradeRequired { get; set; }
	}
}
