/*
 * Adapts the RFID inventory presenter for audits. When a scan stops while online, it fetches asset
 * summaries for the scanned tag IDs and recomputes each tag's attributes before the base class
 * handles the status change. Long-pressing an unknown tag offers to create an asset.
 */
using System;
using System.Linq;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.RFID;
using Realms;
using BRARENEX.MobileBase.Interface;
using MobileBase;

namespace PelleRel.Common.Presentation
{
	public class RfidAuditPresenter : RfidInventoryPresenter
	{
		public string ColorInformationMessage
			=> "Green - assets that match the audit criteria and are un-audited " +
			"\n\nRed - assets that does not match the audit criteria but are picked up by the RFID scan " +
			"\n\nBlue - tags that were picked up by the RFID scan but don't exist in the Garvevia database " +
			"\n\nGrey - assets that match the current criteria and have been audited in the current audit period " +
			"\n\nPurple - assets that do not match current criteria but have been audited in the current audit period.\nUnknown - long press to create new asset";

		public RfidAuditPresenter(
			IRfidInventoryView _View,
			int _ExpectedInScopeCount)
			: base(_View, new PellerelTagConverter(), true, true, _ExpectedInScopeCount)
		{
		}

		/// <summary>
		/// The fetch runs only when scanning has stopped and the app is online. The base handler is
		/// called either way, even after a failed fetch.
		/// </summary>
		public override async void ScanningStatusChanged(
			bool _Scanning)
		{
			// Typically this will be because scan has stopped
			if (!_Scanning && ApplicationState.IsOnline)
			{
				try
				{
					var oQuery = new AssetQuery
					{
						PageNo = 0,
						PageSize = -1,
						RFID = TagIds
					};

					await SyncManager.Instance.FetchMiniAssetsSummaryListByPagingAsync(oQuery);
					// Each tag's attributes are re-extracted from its hex ID after the fetch, so
					// the base handler works with values computed afterwards.
					foreach (var oTag in RfidTags.Values) oTag.Attributes = TagConverter.ExtractAttributes(oTag.TagIdHex);
				}
				catch (Exception oEx)
				{
					// Errors are logged and reported to the view instead of being rethrown, since
					// an async void method has no caller to observe them.
					Log.Exception(oEx);
					View.NotifyErrorOccurred("Could not fetch assets");
				}
			}

			// Do base class work
			base.ScanningStatusChanged(_Scanning);
		}

		public async void ActionRfidTagLongPressed(
			RfidTagViewModel _TagViewModel)
		{
			Log.Debug("RfidAuditPresenter ActionRfidTagLongPressed");

			// A null view model, missing attributes or any selection other than EntityUnknown
			// returns without a prompt.
			if (_TagViewModel?.Attributes == null ||
				_TagViewModel.Attributes.Selection != Selection.EntityUnknown)
			{
				return;
			}

			var bResult = await View.NotifyShowDialogAsync(
				"Create",
				"Would you like to create a new asset?",
				"Yes",
				"No",
				IconType.Question);

			if (bResult)
			{
				View.NavigateToCreateEntity(_TagViewModel);
			}
		}

		public AuditProperties GetRfidAuditProperties()
		{
			Log.Debug("RfidAuditPresenter GetRfidAuditProperties");

			var scopeRealm = Realm.GetInstance(
				Configuration.GetRealmConfiguration());

			var scopeProperties = scopeRealm.Find<AuditProperties>(ApplicationState.UserID);
			return scopeProperties;
		}

		public string GetDescription<T>(string _EntityCode)
			where T : RealmObject, ISelectableEntity
		{
			Log.Debug($"RfidAuditPresenter GetDescription T={typeof(T).Name} _EntityCode={_EntityCode}");

			var scopeRealm = Realm.GetInstance(
				Configuration.GetRealmConfiguration());

			// Matches the code case-insensitively and skips folders, and gives null when nothing
			// matches.
			var result = scopeRealm.All<T>()
				.FirstOrDefault(x => x.Code.Equals(_EntityCode, StringComparison.OrdinalIgnoreCase) && !x.IsFolder);
			return result?.Description;
		}
	}
}
