/*
 * Pulls asset, asset unit and problem records from the remote API through GarveviaApi.Instance and
 * writes them into the local Realm database, each batch inside one write transaction. The paged
 * asset fetch collects every page in memory first, raising FetchProgress after each page, and only
 * then saves everything in a single write; failures there go to FetchFailed instead of being
 * rethrown, and FetchComplete follows in every case. SaveAsset, SaveProblem and SaveProblemTypes
 * turn API records into local objects, resolve related lookups already in the same Realm by code,
 * upsert child records and link the result to the current work group. These save helpers call
 * Realm.Add, so they need an open write transaction that the caller commits. The other fetch and
 * audit methods log failures and rethrow them.
 */
using Android.App;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        #region FetchAssets

        /// <summary>
        /// Loads page 0, then pages 1 to TotalPages - 1 one after another, and stores the whole
        /// list at the end. Cancellation is checked after each request by throwing, which lands in
        /// the catch block.
        /// </summary>
        public virtual async Task FetchMiniAssetsListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug("SyncManager FetchMiniAssetsListByPagingAsyncLimitedBySemaphore");
            Log.Info($"Fetching Mini Assets List By Paging. PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");
            DateTime timeBefore = DateTime.Now;
            int assetListProgress = 0;
            // This TotalPages is the progress scale, fixed at 100. It is separate from the page
            // count the API returns, and CurrentPage is not reset here, so progress adds to
            // whatever value it already held.
            AssetPageSummary.TotalPages = 100;
            try
            {
                List<UiAssetMini> assetList = new List<UiAssetMini>();
                //load first asset page
                McPageData<UiAssetMini> assets = await GarveviaApi.Instance.GetMiniAssetsListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate);
                // The thrown message contains "cancel", so the catch block reports it as a
                // cancellation, not a failure.
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");
                // A page with null Data adds no assets but still counts toward progress.
                if (assets.Data != null)
                {
                    assetList.AddRange(assets.Data);
                }
                //get even chunks of the asset progress total so the total asset progress will be 100 after the operation is complete:
                if (assets.TotalPages <= 1)
                {
                    // With one page, or none, the whole share is added at once; assetListProgress
                    // stays 0 and the loop below does not run.
                    AssetPageSummary.CurrentPage +=(int)AssetSingleOperationProgressTotal;//Total = 100
                }
                else
                {
                    // Each page gets the ceiling of the share. If the division is fractional, for
                    // example 100 / 3 = 33.3, each page adds 34 and three pages add 102, so the
                    // sum can overshoot the total.
                    assetListProgress = (int)Math.Ceiling(AssetSingleOperationProgressTotal / assets.TotalPages);
                    AssetPageSummary.CurrentPage += (int)assetListProgress;
                }
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Assets", SyncEntityTypes.assets, AssetPageSummary));

                //continue loading and update asset progress only
                for (int i = 1; i < assets.TotalPages; i++)
                {
                    // Pages are requested one at a time with the same size, ordering and
                    // change-date filter as page 0, so the list stays in server order.
                    McPageData<UiAssetMini> assetData = await GarveviaApi.Instance.GetMiniAssetsListByPaging(i, _PageSize, _OrderByClause, _LastChangeDate);
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");
                    if (assetData.Data != null)
                    {
                        assetList.AddRange(assetData.Data);
                    }
                    AssetPageSummary.CurrentPage += assetListProgress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Assets", SyncEntityTypes.assets, AssetPageSummary));
                }

                // Nothing is written until every page has arrived, so a cancel or error during
                // paging leaves the database untouched. If a SaveAsset call throws, the
                // transaction is disposed without Commit and Realm rolls back the whole batch.
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    // Insert the assets
                    foreach (UiAssetMini assetData in assetList)
                    {
                        SaveAsset(assetData, _Realm);
                    }
                    trans.Commit();
                }
                DateTime timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {timeAfter - timeBefore}");
            }
            catch (Exception ex)
            {
                // Any exception whose message contains "cancel", ignoring case, counts as a
                // cancellation, not only the SyncException thrown above. The exception is logged
                // and swallowed, so callers learn of it only through FetchFailed.
                if(ex.Message.ToLower().Contains("cancel"))
                    FetchFailed?.Invoke(this, new SyncEventArgs("Fetch Cancelled!", ex, SyncEntityTypes.assets));
                else
                    FetchFailed?.Invoke(this, new SyncEventArgs("Fetch Failed!", ex, SyncEntityTypes.assets));
                Log.Exception(ex);
            }
            finally
            {
                // Raised after success, failure or cancellation, and after FetchFailed when there
                // is one.
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Assets Complete", SyncEntityTypes.assets));
            }
        }

        /// <summary>
        /// Builds a fresh Asset from the API record and resolves its related objects by code
        /// against lookup tables already stored. Location, person and cost centre matches skip
        /// folder entries (IsFolder true), and a missing match leaves the reference null. Every Add
        /// uses update: true, so objects with an existing primary key are overwritten instead of
        /// duplicated.
        /// </summary>
        public virtual Asset SaveAsset(UiAssetMini _UiAssetMini, Realm _Realm)
        {
            Log.Debug("SyncManager SaveAsset");
            // May be null if the current work group code has no stored WorkGroup; the link record
            // below is then created with a null work group.
            var workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            Asset asset = new Asset(_UiAssetMini);
            asset.AssetStatus = _Realm.Find<AssetStatus>(asset.StatusCode);
            asset.Condition = _Realm.Find<Conditions>(asset.ConditionCode);
            asset.Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == asset.LocationCode && x.IsFolder == false);
            asset.DefaultLocation = _Realm.All<Locations>().FirstOrDefault(x => x.Code == asset.DefLocationCode && x.IsFolder == false);
            asset.Person = _Realm.All<People>().FirstOrDefault(x => x.Code == asset.PersonCode && x.IsFolder == false);
            asset.DefaultPerson = _Realm.All<People>().FirstOrDefault(x => x.Code == asset.DefPersonCode && x.IsFolder == false);
            asset.CostCentre = _Realm.All<CostCentres>().FirstOrDefault(x => x.Code == asset.CostCentreCode && x.IsFolder == false);

            // The second constructor argument separates ordinary presets (false) from global
            // presets (true).
            foreach (var presetData in _UiAssetMini.Presets)
            {
                var preset = new PresetAnswer(presetData, false);
                asset.PresetAnswers.Add(preset);
                _Realm.Add(preset, true);
            }

            foreach (var globalPresetData in _UiAssetMini.GlobalPresets)
            {
                var preset = new PresetAnswer(globalPresetData, true);
                asset.GlobalPresetAnswers.Add(preset);
                _Realm.Add(preset, true);
            }

            foreach (var attachmentData in _UiAssetMini.Files)
            {
                // An existing local file that matches by description and file ID is reused, which
                // keeps its local record. Otherwise a new FileDetails is built from the API data.
                var attach = FindLocalFile(attachmentData.Description, attachmentData.FileId) ?? new FileDetails(attachmentData);
                asset.Files.Add(attach);
                _Realm.Add(attach, true);
            }

            // Children are added first, then the asset; with update: true a stored asset with the
            // same key is replaced by this one.
            _Realm.Add(asset, true);

            // A work group link is created once per asset code and work group, so saving the same
            // asset again adds no second link.
            var wgAsset = _Realm.All<WorkGroupAsset>().FirstOrDefault(w => w.Code == asset.Code && w.WorkGroup == workGroup);
            if (wgAsset == null)
            {
                _Realm.Add(new WorkGroupAsset(asset.Code, asset, workGroup), true);
            }
            return asset;
        }

        /// <summary>
        /// Returns null without opening the Realm when the API has no asset. Otherwise it saves in
        /// its own transaction and returns the stored asset; the return inside using runs after
        /// Commit, so disposing does not roll back.
        /// </summary>
        public virtual async Task<Asset> FetchMiniAsset(string _Code)
        {
            Log.Info("Fetching Mini Asset for Code = " + _Code);
            try
            {
                var asset = await GarveviaApi.Instance.GetMiniAsset(_Code);
                if (asset == null) return null;
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    var localAsset = SaveAsset(asset, _Realm);
                    trans.Commit();
                    return localAsset;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Same flow as FetchMiniAsset, but looks the asset up by barcode.
        /// </summary>
        public virtual async Task<Asset> FetchMiniAssetByBarcode(string _Barcode)
        {
            Log.Info("Fetching Mini Asset for Barcode = " + _Barcode);
            try
            {
                var asset = await GarveviaApi.Instance.GetMiniAssetByBarcode(_Barcode);
                if (asset != null)
                {
                    Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (var trans = _Realm.BeginWrite())
                    {
                        var localAsset = SaveAsset(asset, _Realm);
                        trans.Commit();
                        return localAsset;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        #endregion
        #region FetchAssetUnits

        /// <summary>
        /// Announces progress before the request, then upserts every unit in one transaction.
        /// Unlike the paged asset fetch, errors are rethrown to the caller, yet FetchComplete still
        /// fires from finally.
        /// </summary>
        public virtual async Task FetchAssetUnitsAsync()
        {
            Log.Debug("SyncManager FetchAssetUnitsAsync");
            Log.Info("Fetching Asset Units");
            FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Asset Units", SyncEntityTypes.assetunits));
            try
            {
                var assetUnits = await GarveviaApi.Instance.GetAssetUnits();
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    // Insert the asset units
                    foreach (var assetUnitData in assetUnits)
                    {
                        // The constructor receives the open Realm, and update: true replaces units
                        // that are already stored.
                        _Realm.Add(new AssetUnits(assetUnitData, _Realm), true);
                    }
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
            finally
            {
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Assets Units Complete", SyncEntityTypes.assetunits));
            }
        }

        #endregion
        #region FetchAssetRfidCount

        /// <summary>
        /// Sends an audit of one asset identified by barcode; the other codes may be null. The
        /// local copy is refreshed only when the response carries a Value.
        /// </summary>
        public virtual async Task<AssetAuditResponse> AuditAssetMiniAsync(string _Barcode, string _AssetCode, string _LocationCode, string _PersonCode,
                                                                          string _CostCentreCode)
        {
            // Checked before logging or any network call, so a null barcode never reaches the API.
            if (_Barcode == null)
            {
                throw new NullReferenceException("SyncManager - AuditAssetMiniAsync: Barcode is mandatory and cannot be null.");
            }
            Log.Info($"Updating an asset. Barcode={_Barcode}, AssetCode={_AssetCode}, LocationCode={_LocationCode}, PersonCode={_PersonCode}");
            try
            {
                var response = await GarveviaApi.Instance.UpdateAssetAsync(new UIAssetMiniAudit()
                {
                    Barcode = _Barcode,
                    EntityCode = _AssetCode,
                    LocationCode = _LocationCode,
                    PersonCode = _PersonCode,
                    CostCentreCode =_CostCentreCode
                });
                // A null response, or one without a Value, is returned as is and the local
                // database is not touched; callers must allow a null result.
                if (response?.Value == null)
                {
                    return response;
                }
                // Value holds the updated asset, and its string form is parsed back into a
                // UiAssetMini before it is saved.
                UiAssetMini data  =JsonConvert.DeserializeObject<UiAssetMini>(response.Value.ToString());
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    SaveAsset(data, _Realm);
                    trans.Commit(); 
                }
                return response;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Posts one RFID audit and saves every returned asset in a single transaction, so one
        /// failing save discards them all. Entries without a Value are skipped but still returned.
        /// </summary>
        public virtual async Task<List<AssetAuditResponse>> RfidAuditAssetMiniAsync(AuditRfidProperties _AuditRfidProperties)
        {
            Log.Info("Rfid Audit");
            try
            {
                var response = await GarveviaApi.Instance.PostAssetRfidAudit(_AuditRfidProperties);
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    foreach (AssetAuditResponse auditResponse in response)
                    {
                        if (auditResponse.Value != null)
                        {
                            UiAssetMini data = JsonConvert.DeserializeObject<UiAssetMini>(auditResponse.Value.ToString());
                            SaveAsset(data, _Realm);
                        }
                    }
                    trans.Commit();
                }
                return response;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Passes the server count straight through; nothing is stored locally.
        /// </summary>
        public virtual async Task<int> FetchAssetRfidCount(string _LocationCode, string _PersonCode, string _CostCentreCode)
        {
            Log.Info("Fetching a count of assets with RFID tags for LocationCode = " + _LocationCode + ", PersonCode = " + _PersonCode +
                     ", CostCentreCode = " + _CostCentreCode);
            try
            {
                return await GarveviaApi.Instance.GetAssetRfidCount(_LocationCode, _PersonCode, _CostCentreCode);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        #endregion
        #region FetchProblems

        /// <summary>
        /// Unlike SaveAsset, an existing non-folder problem type with the same code is kept as it
        /// is, not overwritten. Only the work group link is added when it is missing, so repeated
        /// calls create no duplicates.
        /// </summary>
        public virtual ProblemTypes SaveProblemTypes(UIFolderLeaf _UIFolderLeaf, Realm _Realm)
        {
            var workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            var problemType = _Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == _UIFolderLeaf.Code && x.IsFolder == false);
            if (problemType == null)
            {
                // Realm.Add returns the managed object, and that object is what gets linked and
                // returned.
                problemType = _Realm.Add(new ProblemTypes(_UIFolderLeaf, _Realm), true);
                _Realm.Add(new WorkGroupProblemType(problemType.Code, problemType, workGroup), true);
            }
            else
            {
                var wgProblemType = _Realm.All<WorkGroupProblemType>().FirstOrDefault(w => w.Code == problemType.Code && w.WorkGroup == workGroup);
                if (wgProblemType == null)
                {
                    _Realm.Add(new WorkGroupProblemType(problemType.Code, problemType, workGroup), true);
                }
            }
            return problemType;
        }

        /// <summary>
        /// Builds a fresh Problem from the API record, resolves location, priority and status by
        /// code, and upserts presets, actions and files before the problem itself. Like SaveAsset,
        /// it needs the caller's open write transaction.
        /// </summary>
        public virtual Problem SaveProblem(UiProblemMini _UiProblemMini, Realm _Realm)
        {
            Log.Debug("SyncManager SaveProblem");
            var workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            Problem prob = new Problem(_UiProblemMini, _Realm);
            prob.Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == _UiProblemMini.LocationCode && x.IsFolder == false);
            prob.Priority = _Realm.Find<Priorities>(_UiProblemMini.PriorityCode);
            if (!string.IsNullOrEmpty(_UiProblemMini.AssetCode))
            {
                Log.Debug($"SyncManager SaveProblem AssetCode=[{_UiProblemMini.AssetCode}]");
                // Only when offline is the asset summary taken from the local store. The stored
                // AssetSummary is looked up first; a new summary built from the full Asset
                // replaces it if that asset exists. When online, the summary stays as the Problem
                // constructor set it.
                if (!ApplicationState.IsOnline)
                {
                    prob.AssetSummary = _Realm.Find<AssetSummary>(_UiProblemMini.AssetCode);
                    Asset asset = _Realm.Find<Asset>(_UiProblemMini.AssetCode);
                    if (asset != null)
                    {
                        prob.AssetSummary = new AssetSummary(asset);
                    }

                }
            }
            prob.ProblemStatuses = _Realm.Find<ProblemStatuses>(_UiProblemMini.StatusCode);

            foreach (var presetData in _UiProblemMini.Presets)
            {
                var preset = new PresetAnswer(presetData, false);
                prob.PresetAnswers.Add(preset);
                _Realm.Add(preset, true);
            }

            foreach (var globalPresetData in _UiProblemMini.GlobalPresets)
            {
                var preset = new PresetAnswer(globalPresetData, true);
                prob.GlobalPresetAnswers.Add(preset);
                _Realm.Add(preset, true);
            }

            // Actions are stored as separate records keyed by their own data and upserted like the
            // presets.
            foreach (var actionData in _UiProblemMini.Actions)
            {
                var action = new ProblemActions(actionData);
                prob.Actions.Add(action);
                _Realm.Add(action, true);
            }

            foreach (var attachmentData in _UiProblemMini.Files)
            {
                var attach = FindLocalFile(attachmentData.Description, attachmentData.FileId) ?? new FileDetails(attachmentData);
                prob.Files.Add(attach);
                _Realm.Add(attach, true);
            }

            _Realm.Add(prob, true);

            // Creates the work group link once per problem code and work group, as for assets.
            var wgProb = _Realm.All<WorkGroupProblem>().FirstOrDefault(w => w.Code == prob.Code && w.WorkGroup == workGroup);
            if (wgProb == null)
            {
                _Realm.Add(new WorkGroupProblem(prob.Code, prob, workGroup), true);
            }
            return prob;
        }

        /// <summary>
        /// Fetches one problem by code, saves it in its own transaction and returns the stored
        /// object; errors are logged and rethrown.
        /// </summary>
        public virtual async Task<Problem> FetchMiniProblem(string _Code)
        {
            Log.Info("Fetching Mini Problem for Code = " + _Code);
            try
            {
                var problem = await GarveviaApi.Instance.GetMiniProblem(_Code);
                Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = _Realm.BeginWrite())
                {
                    var prob = SaveProblem(problem, _Realm);
                    trans.Commit();
                    return prob;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        #endregion


    }
}
