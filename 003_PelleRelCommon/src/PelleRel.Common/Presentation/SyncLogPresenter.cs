/*
 * Presents a sync log screen. It reads record counts from the SyncManager singleton, reacts to a
 * tapped log row, and runs the clear, list, delete and retry actions. A row tap goes through
 * HandleSyncLogRowClick. Using the record's codes and LastError, it either opens an edit screen,
 * offers to delete the failed record, or, when online and the delete is declined, offers to retry
 * it. The result is shown as a snack bar message. The only state held is the view given to the
 * constructor, which is used for dialogs, navigation, list refreshes and messages.
 */
using GalmeVio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Views;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Sync;
using PelleRel.Common.Diagnostics;

namespace PelleRel.Common.Presentation
{
	public class SyncLogPresenter
	{
		/// <summary>
		/// Each count property calls SyncManager.Instance on every read and caches nothing, so a
		/// read after a delete or retry reflects the store at that moment.
		/// </summary>
		public int OfflinePendingSyncRecordCount
		{
			get { return SyncManager.Instance.GetPendingSyncRecordCount(); }
		}

		public int OfflineFailedSyncRecordCount
		{
			get { return SyncManager.Instance.GetFailedSyncRecordCount(); }
		}

		public int GetTotalPendingSyncRecordCountWithoutOfflineFiles
		{
			get { return SyncManager.Instance.GetTotalPendingSyncRecordCountWithoutOfflineFiles(); }
		}

		public int GetTotalPendingSyncRecordCount
		{
			get { return SyncManager.Instance.GetTotalPendingSyncRecordCount(); }
		}

		public int OfflineFileCount
		{
			get { return SyncManager.Instance.GetOfflinePhotoPendingCount(); }
		}
		
		private readonly ISyncLogView m_View;

		/// <summary>
		/// Records which branch a row tap took, which decides the follow-up. Unknown means the tap
		/// ends with no navigation, refresh or message.
		/// </summary>
		private enum TypeRowClickTask
		{
			Unknown,
			AllowNavigate,
			DeleteSyncRecord,
			RetrySyncRecord
		}

		public SyncLogPresenter(ISyncLogView _View)
		{
			Log.Debug("SyncLogPresenter - ctor");
			m_View = _View;
		}

		/// <summary>
		/// Does nothing beyond logging when the update is null. It also does nothing when both
		/// EntityCode and PhoneCode are null or empty, and that case is not logged.
		/// </summary>
		public async Task HandleSyncLogRowClick(IEntityUpdate _EntityUpdate)
		{
			Log.Debug("SyncLogPresenter HandleSyncLogRowClick");
            
            SyncLogPresenter.TypeRowClickTask LastRowClickTask = TypeRowClickTask.Unknown;
			string lastDeleteRecordSuccess = "";
			string lastDeleteRecordError = "";
			string lastRetryRecordError = "";
			string lastRetryRecordSuccess = "";
			string userMessage = "";
			string deleteSuccessText = Labeller.Get(MainMenuLabels.SyncLogDeleteSuccessText);
			string deleteErrorText = Labeller.Get(MainMenuLabels.SyncLogDeleteErrorText);

			if (_EntityUpdate != null)
			{

				if (!string.IsNullOrEmpty(_EntityUpdate.EntityCode) ||
				    !string.IsNullOrEmpty(_EntityUpdate.PhoneCode)) //check record is valid
				{
					// A record with no LastError has not failed, so it only opens for editing. A
					// failed record never navigates and only offers delete or retry.
					if (string.IsNullOrEmpty(_EntityUpdate.LastError))
					{
						//Ok to move to edit screen
						LastRowClickTask = TypeRowClickTask.AllowNavigate;
					}
					else
					{
						//This code cannot be synced
						//Give option to delete or leave

						bool doDelete = await DoRemoveLogRecordPromptDialog(_EntityUpdate.LastError);
						// When the user confirms, the delete branch is taken even if the delete
						// call then fails or throws. The outcome is carried in the success and
						// error strings.
						if (doDelete)
						{
							//Handle deletion of server record here
							LastRowClickTask = TypeRowClickTask.DeleteSyncRecord;
							try
							{
								if (await ActionDeleteSyncLogRecord(_EntityUpdate.PhoneCode, _EntityUpdate.ServerJobCode))
								{
									lastDeleteRecordSuccess = deleteSuccessText;
								}
								else
								{
									lastDeleteRecordError = deleteErrorText;
								}
							}
							catch (Exception e)
							{
								// The exception is logged and not rethrown. Setting the error text
								// still gives the user the delete error message.
								lastDeleteRecordError += deleteErrorText;
								Log.Debug("SyncLogPresenter HandleSyncLogRowClick Excetion deleting data " + e.Message);
							}
						}
						else
						{
							//Give option to retry this record's submission to the server
							Log.Debug("SyncLogPresenter DoRemoveLogRecordPromptDialog user cancelled delete - give choice to retry");
							// Declining the delete resets the task to Unknown. If the device is
							// offline or the retry is also declined, the tap ends silently.
							LastRowClickTask = TypeRowClickTask.Unknown;
							//test if user is online
							if (ApplicationState.IsOnline)
							{
								bool doRetry = await DoRetryLogRecordPromptDialog(_EntityUpdate);
								if (doRetry) //ok to retry sync job
								{
									LastRowClickTask = TypeRowClickTask.RetrySyncRecord;
									// ActionRetrySyncLogRecord does not refresh the view itself;
									// the list is refreshed further down for both retry outcomes.
									bool isResubmitOk = await ActionRetrySyncLogRecord(_EntityUpdate.PhoneCode, _EntityUpdate.ServerJobCode);
									if (isResubmitOk)
									{
										lastRetryRecordSuccess = Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialogSuccessText);
										Log.Debug("SyncLogPresenter DoRemoveLogRecordPromptDialog job resubmitted with success - update list");
									}
									else
									{
										lastRetryRecordError = Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialogError1Text);
										Log.Debug("SyncLogPresenter DoRemoveLogRecordPromptDialog job resubmitted failed");
									}
								}
							}
						}
					}



					// Picks the code to open. EntityCode is used when set, otherwise PhoneCode.
					// For example, with an empty EntityCode and PhoneCode "P1", the code is "P1".
					// For PRIORITY and ACTION, ActionCode is used instead, also falling back to
					// PhoneCode.
					if (LastRowClickTask == TypeRowClickTask.AllowNavigate)
					{
						//Navigate to the edit page
						string code =
							string.IsNullOrEmpty(_EntityUpdate.EntityCode)
								? _EntityUpdate.PhoneCode
								: _EntityUpdate.EntityCode;
						if (_EntityUpdate.Entity == G.Entities.PRIORITY
						    || _EntityUpdate.Entity == G.Entities.ACTION)
						{
							code =
								string.IsNullOrEmpty(_EntityUpdate.ActionCode)
									? _EntityUpdate.PhoneCode
									: _EntityUpdate.ActionCode;
						}
                        else if (_EntityUpdate.Entity == G.Entities.TASK 
                            || _EntityUpdate.Entity == G.Entities.WORKORDER
                            || _EntityUpdate.Entity == G.Entities.RAF
                            || _EntityUpdate.Entity == G.Entities.TEMPLATEWORKORDER
                            || _EntityUpdate.Entity == G.Entities.PERMIT
                            || _EntityUpdate.Entity == G.Entities.WORKINSTRUCTION
                            || _EntityUpdate.Entity == G.Entities.TOOLBOX
                            || _EntityUpdate.Entity == G.Entities.TASKCATEGORIES
                            || _EntityUpdate.Entity == G.Entities.TASKSUBCATEGORIES)
                        {
                            // These entity types have no edit view, so the method returns before
                            // NavigateToEdit and no refresh or other message follows.
                            m_View.ShowSnackBar("View not supported for item!");
                            return;
                        }
						// The chosen code is passed as both the second and the fourth argument,
						// with an empty string between them.
						m_View.NavigateToEdit(_EntityUpdate.Entity.ToString(), 
							code, 
							string.Empty,
							code, 
							_EntityUpdate.PellerelAction.ToString());
					}
					else
					{
						//Handle other user messages
						if (LastRowClickTask == TypeRowClickTask.DeleteSyncRecord)
						{
							// ActionDeleteSyncLogRecord has already refreshed the list, so only a
							// successful delete refreshes again here. A retry refreshes once,
							// whatever its result.
							if (!string.IsNullOrEmpty(lastDeleteRecordError))
							{
								userMessage = lastDeleteRecordError;
							}
							else
							{
								userMessage = lastDeleteRecordSuccess;
								m_View.RefreshSyncLogList();
							}
						}
						else if (LastRowClickTask == TypeRowClickTask.RetrySyncRecord)
						{
							if (!string.IsNullOrEmpty(lastRetryRecordError))
							{
								userMessage = lastRetryRecordError;
							}
							else
							{
								userMessage = lastRetryRecordSuccess;
							}
							m_View.RefreshSyncLogList();
						}

						// The message can still be empty when a label lookup returns empty text,
						// in which case no snack bar is shown.
						if (!string.IsNullOrEmpty(userMessage))
						{
							m_View.ShowSnackBar(userMessage);
						}
						
						
					}

				}
			}
			else
			{
				Log.Debug("SyncLogPresenter HandleSyncLogRowClick error - no update object exit");
			}
		}

		/// <summary>
		/// Prefixes the raw error with the caption label. For example, caption "Error:" and error
		/// "timeout" give "Error: timeout". An empty caption returns the error unchanged.
		/// </summary>
		private string GetHandleErrorsMsg(string lastError)
		{
            var errorMsg = Labeller.Get(MainMenuLabels.HandleErrorCaption);
            if (string.IsNullOrEmpty(errorMsg)) return lastError;
			return errorMsg + " " + lastError;
		}

		/// <summary>
		/// Returns the view dialog's result, where true means the positive button was chosen and
		/// the caller treats that as confirming the delete.
		/// </summary>
		public async Task<bool> DoRemoveLogRecordPromptDialog(string _LastError) //indicates whether a delete record is wanted or not
		{
			Log.Debug("SyncLogPresenter DoRemoveLogRecordPromptDialog");
			string msg = GetHandleErrorsMsg(_LastError);
			return await m_View.ShowSyncLogErrorsDialog(Labeller.Get(MainMenuLabels.DoRemoveLogRecordPromptDialogTitle),
			                                            msg,
			                                            Labeller.Get(MainMenuLabels.DoRemoveLogRecordPromptDialogPositiveButtonText),
			                                            Labeller.Get(MainMenuLabels.DoRemoveLogRecordPromptDialogNegativeButtonText));
		}

		/// <summary>
		/// The dialog text comes entirely from labels and is the same for every record.
		/// </summary>
		public async Task<bool> DoRetryLogRecordPromptDialog(IEntityUpdate _EntityUpdate) //indicates whether Retry submission record is wanted or not
		{
			Log.Debug("SyncLogPresenter DoRetryLogRecordPromptDialog");

			return await m_View.ShowSyncLogErrorsDialog(Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialogTitle),
																Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialog),
																Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialogPositiveButtonText),
																Labeller.Get(MainMenuLabels.DoRetryLogRecordPromptDialogNegativeButtonText));

		}

		/// <summary>
		/// Returns the list from SyncManager as it is, with no filtering or sorting here.
		/// </summary>
		public List<EntityUpdate> ActionGetSyncList()
		{
			Log.Debug("SyncLogPresenter ActionGetSyncList");
			return SyncManager.Instance.GetSyncLogList();
		}

		/// <summary>
		/// Clears the whole log, then refreshes the view. It returns true once both calls return;
		/// any exception from them reaches the caller.
		/// </summary>
		public bool ActionDeleteSyncLog()
		{
			Log.Debug("SyncLogPresenter ActionDeleteSyncLog");
			SyncManager.Instance.DeleteSyncLogList();
			m_View.RefreshSyncLogList();
			return true;
		}

		/// <summary>
		/// The view is refreshed after the awaited delete whether it succeeded or not. The boolean
		/// result is passed back for the caller's message.
		/// </summary>
		public async Task<bool> ActionDeleteSyncLogRecord(string _PhoneCode, string _ServerJobCode)
		{
			Log.Debug("SyncLogPresenter ActionDeleteSyncLogRecord _PhoneCode: " + _PhoneCode + "  _ServerJobCode: " + _ServerJobCode);
			bool isDeleted = await SyncManager.Instance.DeleteServerSyncLogRecordAsync(_PhoneCode, _ServerJobCode);
			m_View.RefreshSyncLogList();
			return isDeleted;
		}

		public async Task<bool> ActionRetrySyncLogRecord(string _PhoneCode, string _ServerJobCode)
		{
			Log.Debug("SyncLogPresenter ActionRetrySyncLogRecord _PhoneCode: " + _PhoneCode + "  _ServerJobCode: " + _ServerJobCode);
			return await SyncManager.Instance.RetryServerSyncLogRecordAsync(_PhoneCode, _ServerJobCode);
		}

        public string GetClearLogButtonCaption()
        {
            Log.Debug("SyncLogPresenter GetClearLogButtonCaption");
            return Labeller.Get(MainMenuLabels.ClearLog);
        }

        /// <summary>
        /// Picks the success or the error label depending on whether the log was cleared.
        /// </summary>
        public string GetSnackbarMessage(bool _Cleared)
        {
            Log.Debug("SyncLogPresenter GetSnackbarMessage");
            return _Cleared ? Labeller.Get(MainMenuLabels.SyncLogSuccess) : Labeller.Get(MainMenuLabels.SyncLogError);
		}		
	}
}
