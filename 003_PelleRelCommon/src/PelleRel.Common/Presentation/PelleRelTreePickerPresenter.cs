/*
 * Makes a tree-picker refresh pull fresh data from the sync manager first. It fetches deletions
 * since the last recorded deletion sync, then all folders and leaves, and only then runs the base
 * refresh. A progress dialog is shown for the whole sequence.
 */
using System.Collections.Generic;
using System.Linq;
using PelleRel.Common;
using PelleRel.Common.Sync;
using Realms;
using BRARENEX.MobileBase;
using MobileBase;
using BRARENEX.MobileBase.TreePicker;
using BRARENEX.MobileBase.Interface;

namespace PelleRel.Common.Presentation
{
	public class PelleRelTreePickerPresenter<T> : TreePickerPresenter<T>
		where T : RealmObject, ISelectableEntity
	{
		private ITreePickerView m_View;

		public PelleRelTreePickerPresenter(
			ITreePickerView _View,
			List<ISelectableEntity> _RootItems,
			Realm _Realm,
			string _JobContext = "",
			TreeSelectionType _SelectionType = TreeSelectionType.Single)
			: base(_View, _RootItems, _Realm, _JobContext, _SelectionType)
		{
			m_View = _View;
		}

		public override async void ActionRefreshClicked()
		{
			m_View.NotifyShowWaitingProgressDialog();

			// get the latest deleted information
			var lastdeleteddate = SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate().Year == 1 ? "" : SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");

			// The base refresh runs only if both fetches complete. A failure from either is logged
			// and the tree keeps what it already shows.
			try
			{
				await SyncManager.Instance.FetchAllDeletedEntitiesAsyncLimitedBySemaphore(lastdeleteddate, "");
				await SyncManager.Instance.FetchAllFoldersAndLeavesAsyncLimitedBySemaphore();

				base.ActionRefreshClicked();
			}
			catch (System.Exception ex)
			{
				Diagnostics.Log.Exception(ex);
			}
			finally
			{
				// Because this sits in finally, the dialog is dismissed after success and after a
				// caught failure.
				m_View.NotifyDismissProgressDialog();
			}
		}
	}
}
