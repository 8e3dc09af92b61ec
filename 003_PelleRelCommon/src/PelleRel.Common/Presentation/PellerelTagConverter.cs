using System;
using System.Linq;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using BRARENEX.MobileBase.RFID;
using Realms;

namespace PelleRel.Common.Presentation
{
	/// <summary>
	/// Tag converter of the RFID audit: finds the asset of a tag (by its hexadecimal ID or its ASCII text) and tells
	/// whether it matches the audit properties (in scope) and whether it was audited in the current audit period.
	/// Online the assets are the asset summaries, offline the assets of the user's work group.
	/// </summary>
	public class PellerelTagConverter : IRfidTagConverter
	{
		/// <summary>
		/// Finds the asset whose RFID equals the raw tag ID or its ASCII text. A tag with no asset
		/// comes back as Unknown and not selectable.
		/// </summary>
		public TagAttributes ExtractAttributes(
			string _TagId)
		{
			Log.Debug($"PellerelTagConverter ExtractAttributes _TagId={_TagId}");

			var asciiValue = _TagId.ToAscii();
			var tagDisplay = string.IsNullOrEmpty(asciiValue) ? _TagId : asciiValue;
			// An asset with a null or empty RFID never matches.
			Func<string, bool> isTag = _Rfid => !string.IsNullOrEmpty(_Rfid) &&
				(_Rfid.Equals(_TagId, AppSettings.RfidStringComparison) || _Rfid.Equals(asciiValue, AppSettings.RfidStringComparison));

			var scopeRealm = Realm.GetInstance(
				Configuration.GetRealmConfiguration());

			// Online, only asset summaries are searched; offline, only the work group's assets. So
			// at most one of summary and asset is set. The list is loaded so the delegate filter
			// runs in memory.
			var summary = ApplicationState.IsOnline ? scopeRealm.All<AssetSummary>().ToList().FirstOrDefault(a => isTag(a.RFID)) : null;
			var asset = ApplicationState.IsOnline ? null : scopeRealm.Find<WorkGroup>(ApplicationState.WorkGroupCode)?.WorkGroupAssets
				.ToList().Select(w => w.Asset).FirstOrDefault(a => a != null && isTag(a.RFID));

			if (summary == null && asset == null)
			{
				return new TagAttributes
				{
					TagDisplay = tagDisplay,
					MatchType = MatchType.Unknown,
					Selection = Selection.EntityUnknown
				};
			}

			// With no stored properties, IsMatch counts every asset as in scope.
			var properties = scopeRealm.Find<AuditProperties>(ApplicationState.UserID);
			var inScope = summary != null
				? IsMatch(properties, summary.LocationCode, summary.PersonCode, summary.CostCentreCode)
				: IsMatch(properties, asset.LocationCode, asset.PersonCode, asset.CostCentreCode);

			return new TagAttributes
			{
				TagDisplay = $"{tagDisplay} - {((IAssetAuditSummary)summary ?? asset).Description}",
				Audited = ((IAssetAuditSummary)summary ?? asset).Audited,
				MatchType = inScope ? MatchType.InScope : MatchType.OutOfScope,
				Selection = Selection.selectable
			};
		}

		/// <summary>
		/// The asset matches the audit properties when each one applied is the asset's.
		/// </summary>
		private static bool IsMatch(
			AuditProperties _Properties,
			string _LocationCode,
			string _PersonCode,
			string _CostCentreCode)
		{
			// Null properties match everything. A criterion is skipped when it isn't applied or
			// its code is empty; otherwise codes compare ignoring case. Example: ApplyLocation
			// with "A1" matches an asset in "a1".
			return _Properties == null ||
				(!_Properties.ApplyLocation || string.IsNullOrEmpty(_Properties.LocationCode) || _Properties.LocationCode.Equals(_LocationCode, StringComparison.OrdinalIgnoreCase)) &&
				(!_Properties.ApplyPerson || string.IsNullOrEmpty(_Properties.PersonCode) || _Properties.PersonCode.Equals(_PersonCode, StringComparison.OrdinalIgnoreCase)) &&
				(!_Properties.ApplyCostCentre || string.IsNullOrEmpty(_Properties.CostCentreCode) || _Properties.CostCentreCode.Equals(_CostCentreCode, StringComparison.OrdinalIgnoreCase));
		}
	}
}
