/*
 * Sends entity-update records to the server through GarveviaApi and writes each record's server
 * status back into the local Realm database. Both public methods follow the same path: call the
 * API, open a Realm instance, and, inside one write transaction, pass each returned status to
 * UpdateEntityStatus and SaveEntity before re-adding the local record and committing.
 * PostProcessMyPendingAndErrorJobs logs and swallows failures, while SyncEntityUpdateAsync marks
 * the records it sent as FailedToSubmit and rethrows.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        /// <summary>
        /// Asks the server to re-run this user's jobs that are still Pending or Error, then applies
        /// each returned status locally. Any exception is logged and swallowed. The caller gets an
        /// empty list if the API call itself threw, or the API's list if a later step threw.
        /// </summary>
        public async virtual Task<List<GalmeVio.UI.Mobile.UiEntityUpdateStatus>> PostProcessMyPendingAndErrorJobs(string userId)
        {
            Diagnostics.Log.Info("(Re)process any current server record with a status of Pending or Error prior to Syncing Entity Update Records to the Server");

            var result = new List<GalmeVio.UI.Mobile.UiEntityUpdateStatus>();
            try
            {
                result = await GarveviaApi.Instance.PostProcessMyPendingAndErrorJobs(userId);

                var realm = Realm.GetInstance(LocalModel.Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var update in result)
                    {
                        var localUpdate = UpdateEntityStatus(update, realm);
                        SaveEntity(update, realm);
                        // Passing true updates the existing object with the same primary key
                        // instead of failing on a duplicate.
                        realm.Add(localUpdate, true);
                    }
                    trans.Commit();
                }
                return result;
            }
            catch (Exception ex)
            {
                Diagnostics.Log.Exception(ex);
            }
            return result;
        }
        /// <summary>
        /// _DoNow is passed unchanged to PostEntityUpdate.
        /// </summary>
        public async virtual Task<List<GalmeVio.UI.Mobile.UiEntityUpdateStatus>> SyncEntityUpdateAsync(List<GalmeVio.UI.Mobile.UiEntityUpdate> _UiEntityUpdateList, bool _DoNow)
        {
            Diagnostics.Log.Info("Syncing Entity Update Records to the Server");
            try
            {
                var result = await GarveviaApi.Instance.PostEntityUpdate(_UiEntityUpdateList, _DoNow);

                var realm = Realm.GetInstance(LocalModel.Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var update in result)
                    {
                        var localUpdate = UpdateEntityStatus(update, realm);
                        SaveEntity(update, realm);
                        // UpdateEntityStatus returns null when no local record has the response's
                        // PhoneCode, so only matched records are re-added.
                        if (localUpdate != null)
                            realm.Add(localUpdate, true);
                    }
                    trans.Commit();
                }
                return result;
            }
            catch (Exception ex)
            {
                Diagnostics.Log.Exception(ex);
                var realm = Realm.GetInstance(LocalModel.Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var entity in _UiEntityUpdateList)
                    {
                        // Records are looked up by PhoneCode as their primary key, and entries
                        // with no local match are skipped.
                        var update = realm.Find<LocalModel.EntityUpdate>(entity.PhoneCode);
                        if (update != null)
                        {
                            update.RequestStatus = LocalModel.RequestStatusEnum.FailedToSubmit;
                            realm.Add(update, true);
                        }
                    }
                    trans.Commit();
                }
                // Rethrowing keeps the original exception, so the caller still learns the sync
                // failed after the local records are flagged.
                throw;
            }
        }

        /// <summary>
        /// Maps one server status onto the local record keyed by its PhoneCode and returns that
        /// record, or null when none exists. It changes managed objects, so it must run inside an
        /// open write transaction. The record first becomes Submitted with the server job code. If
        /// IsProcessed is true, it becomes Processed and its PayLoad and LastError are cleared.
        /// Otherwise a non-empty LastError makes it Error, and any other case leaves it
        /// Unprocessed. For example, IsProcessed false with LastError "timeout" ends as Error with
        /// that message.
        /// </summary>
        private LocalModel.EntityUpdate UpdateEntityStatus(GalmeVio.UI.Mobile.UiEntityUpdateStatus _Response, Realm _Realm)
        {
            Diagnostics.Log.Debug("SyncManager UpdateEntityStatus " + _Response.PhoneCode + " ");

            var local = _Realm.Find<PelleRel.Common.LocalModel.EntityUpdate>(_Response.PhoneCode);
            if (local != null)
            {
                local.RequestStatus = LocalModel.RequestStatusEnum.Submitted;
                local.ServerJobCode = _Response.Code;

                // The server's EntityCode is copied only when the local one is empty, so an
                // existing local code is never overwritten.
                if (string.IsNullOrEmpty(local.EntityCode) && !string.IsNullOrEmpty(_Response.EntityCode))
                {
                    local.EntityCode = _Response.EntityCode;
                }

                if(_Response.IsProcessed)
                {
                    local.RequestStatus = LocalModel.RequestStatusEnum.Processed;
                    local.ProcessedDateTime = _Response.ProcessedDateTime;
                    local.PayLoad = string.Empty;
                    local.LastError = string.Empty;
                }
                else if(!_Response.IsProcessed && !string.IsNullOrEmpty(_Response.LastError))
                {
                    local.RequestStatus = LocalModel.RequestStatusEnum.Error;
                    local.ProcessedDateTime = _Response.ProcessedDateTime;
                    local.LastError = _Response.LastError;
                }
                else if (!_Response.IsProcessed && string.IsNullOrEmpty(_Response.LastError))
                {
                    local.RequestStatus = LocalModel.RequestStatusEnum.Unprocessed;
                }
            }
            return local;
        }
    }
}
