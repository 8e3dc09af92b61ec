/*
 * Connects the server API with the local Realm database for single-record work. It downloads a
 * file to disk and marks its FileDetails row as local. It fetches one "mini" record of a given
 * entity kind while online and stores it only when the server reports success inside the user's
 * domain. It also filters the current work group's linked entities by search text, and reads local
 * file records, pending upload counts and per-work-group sync timestamps. Each method opens its
 * own Realm instance from Configuration.GetRealmConfiguration(), the work-group methods key off
 * ApplicationState.WorkGroupCode, and caught exceptions are logged and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using Newtonsoft.Json;
using Realms;
using static GalmeVio.G;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        /// <summary>
        /// Downloads a single file from the server
        /// </summary>
        public async Task<bool> SyncDownloadFileAsync(string _EntityType, string _EntityCode, int _FileCode, string _DestinationPath)
        {
            Log.Info($"Downloading FileDetails for {_EntityType} : {_EntityCode} with file code {_FileCode}. Destination Path : {_DestinationPath}");
            // Start time for the elapsed-time debug log written after the database update.
            var timeBefore = DateTime.Now;
            // Listeners of FetchProgress are notified before the request starts, and the event
            // carries SyncEntityTypes.unknown as its entity type.
            FetchProgress?.Invoke(this, new SyncEventArgs("Downloading FileDetails", SyncEntityTypes.unknown));

            try
            {
                // The API returns a stream for the file identified by entity type, entity code and
                // file code. If this call throws, the disk write and the database update are both
                // skipped.
                var file = await GarveviaApi.Instance.DownloadFileAsync(_EntityType, _EntityCode, _FileCode);

                // FileMode.Create truncates or creates the destination, so a repeated download
                // replaces the earlier copy instead of appending to it.
                using (var fileStream = new FileStream(_DestinationPath, FileMode.Create))
                {
                    // The file is buffered in memory in one array sized from the stream's Length.
                    // The source stream is closed before the write, so only the destination file
                    // is open while bytes are written and flushed.
                    var bytes = new byte[file.Length];
                    file.Read(bytes, 0, bytes.Length);
                    file.Close();
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Flush();
                }

                // The FileDetails row is looked up by primary key _FileCode. If no row exists, the
                // file stays on disk with no record pointing to it, and the method still returns
                // true.
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction trans = realm.BeginWrite())
                {
                    FileDetails f = realm.Find<FileDetails>(_FileCode);
                    if (f != null)
                    {
                        // FileUri is switched to the local path and IsLocal is set inside the
                        // write transaction. Add with update: true upserts on the primary key.
                        f.FileUri = _DestinationPath;
                        f.IsLocal = true;
                        realm.Add(f, update: true);
                    }
                    // Commit also runs when no record was found, which ends a transaction that
                    // made no changes.
                    trans.Commit();
                }

                DateTime timeAfter = DateTime.Now;
                Log.Debug($"SYNC Time = {(timeAfter - timeBefore)}");

                // This only yields true. No path returns false, so a failed download reaches the
                // caller as an exception.
                return await Task.FromResult(true);

            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                // A bare throw keeps the original stack trace, so callers see the API, file or
                // Realm error itself.
                throw;
            }
        }

        /// <summary>
        /// Looks up one asset by code or barcode on the server, caches it locally when allowed, and
        /// returns the raw response. A null result means either the device was offline, so no
        /// request was sent, or the API returned null. The return value alone cannot tell these two
        /// cases apart.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniAssetUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniAssetUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                // IsOnline is read once, before the call. When it is false, result stays null and
                // the early return below fires.
                if(ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniAssetUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // Two checks gate the save. A successful response for a record outside the
                    // user's domain is still returned to the caller but never written to Realm.
                    // Value is turned into text with ToString() and deserialized from JSON into
                    // UiAssetMini.
                    var assetFound = JsonConvert.DeserializeObject<UiAssetMini>(result.Value.ToString());

                    // SaveAsset receives this realm, so its writes belong to the single
                    // transaction opened here. If it throws, the transaction is disposed without
                    // Commit, nothing is saved, and the catch logs and rethrows.
                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SaveAsset(assetFound, realm);
                        trans.Commit();
                    }
                }
                // Error is logged independently of Success, so a response that carries both a
                // saved record and an error text is saved and logged.
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniAssetUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                // The full response is returned whether or not it was saved, leaving callers to
                // act on Success, IsInUserDomain, Error and ErrorCode.
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }


        /// <summary>
        /// Cost-centre version of FetchMiniAssetUnsecure. It returns null when offline, saves only
        /// a successful in-domain record, and returns the response unchanged.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniCostCentreUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniCostCentreUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniCostCentreUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // JSON that cannot be read as UiCostCentreMini throws here, before any write
                    // transaction is opened.
                    var costCentreMini = JsonConvert.DeserializeObject<UiCostCentreMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {

                        // SaveCostCentres writes through the realm passed in, so its changes
                        // commit or roll back together with this transaction.
                        SaveCostCentres(costCentreMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniCostCentreUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Location lookup by code or barcode, with the same online check, save condition and error
        /// logging as the asset variant.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniLocationUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniLocationUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniLocationUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // The payload is read as UiLocationMini and then stored by SaveLocation inside
                    // the transaction opened just below.
                    var locationMini = JsonConvert.DeserializeObject<UiLocationMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SaveLocation(locationMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniLocationUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Person lookup by code or barcode. The payload type is UiPeopleMini and the save goes
        /// through SavePerson, under the same success and user-domain condition.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniPersonUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniPersonUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniPersonUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // Deserialization happens only on the save path. A response that fails the
                    // condition is returned with Value untouched.
                    var peopleMini = JsonConvert.DeserializeObject<UiPeopleMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SavePerson(peopleMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniPersonUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Product lookup. A null return still covers both the offline case and a null API
        /// response.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniProductUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniProductUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniProductUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // The payload is read as UiProductsMini and written by SaveProduct within one
                    // transaction.
                    var productMini = JsonConvert.DeserializeObject<UiProductsMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SaveProduct(productMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniProductUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Supplier lookup, following the same request, save and logging sequence as the other mini
        /// fetches.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniSupplierUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniSupplierUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniSupplierUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // The payload is read as UiSupplierMini. A failure in SaveSupplier leaves
                    // nothing committed, because the transaction is disposed before Commit.
                    var supplierMini = JsonConvert.DeserializeObject<UiSupplierMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SaveSupplier(supplierMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniSupplierUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Stock lookup by code or barcode, caching the record only when the server reports success
        /// inside the user's domain.
        /// </summary>
        public virtual async Task<McResponse> FetchMiniStockUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("SyncManager FetchMiniStockUnsecure _Code: " + _Code + " _Barcode: " + _Barcode);
            try
            {
                McResponse result = null;
                if (ApplicationState.IsOnline)
                    result = await GarveviaApi.Instance.GetMiniStockUnsecure(_Code, _Barcode);

                if (result == null)
                    return null;

                //We only save the database if success is true.
                if (result.Success && result.IsInUserDomain == IsRecordInUserDomain.InUserDomain)
                {
                    // The payload is read as UiStockMini and persisted by SaveStock within the
                    // transaction.
                    var stockMini = JsonConvert.DeserializeObject<UiStockMini>(result.Value.ToString());

                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        SaveStock(stockMini, realm);

                        trans.Commit();
                    }
                }
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Log.Debug($"{nameof(SyncManager)} {nameof(FetchMiniStockUnsecure)} ErrorCode: {result.ErrorCode} Error: " + result.Error);
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }


        /// <summary>
        /// Returns the current work group's linked entities of one kind whose text matches
        /// _SearchValue, ignoring case. T must be the class of the entity linked for the chosen
        /// kind, because each match is added with as T. An unknown work group, or a kind outside
        /// the six cases handled, yields an empty result.
        /// </summary>
        public virtual IQueryable<T> GetFilteredSelectableEntityList<T>(string _SearchValue, Entities _Entity) where T : RealmObject, ISelectableEntity
        {
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            // An empty queryable, not null, is returned, so callers can enumerate the result
            // without a null check.
            if (workGroup == null)
                return new List<T>().AsQueryable();

            var filteredList = new List<T>();
            // EntityKind maps _Entity to the value switched on here. Only the six kinds below
            // produce matches.
            switch (Presentation.EditPresenter.EntityKind(_Entity))
            {
                case Entities.Location:
                    // Link rows whose Locations reference is null are skipped. The matching rule
                    // is a selectable location whose Description contains the search text, or any
                    // location whose Barcode contains it, whatever its IsSelectable value. For
                    // example, searching "pump" finds a selectable "Water Pump" by description,
                    // but finds a non-selectable one only through a barcode containing "pump".
                    foreach (var wgl in workGroup?.WorkGroupLocations)
                    {
                        if (wgl?.Locations == null)
                            continue;

                        // An empty search string matches every candidate with a non-null compared
                        // field, because Contains with an empty value returns true. A null search
                        // value makes Contains throw ArgumentNullException as soon as a non-null
                        // field is compared.
                        if ((wgl.Locations.IsSelectable && wgl.Locations.Description != null && wgl.Locations.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)) ||
                            (wgl.Locations.Barcode != null && wgl.Locations.Barcode.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgl.Locations as T);
                        }
                    }
                    break;
                
                case Entities.People:
                    // People use the same rule as locations: a description match needs
                    // IsSelectable, a barcode match does not.
                    foreach (var wgp in workGroup?.WorkGroupPeople)
                    {
                        if (wgp?.People == null)
                            continue;

                        if ((wgp.People.IsSelectable && wgp.People.Description != null && wgp.People.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)) ||
                             (wgp.People.Barcode != null && wgp.People.Barcode.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgp.People as T);
                        }
                    }
                    break;

                case Entities.CostCentre:
                    // Cost centres are matched on Description (selectable only) or Barcode, like
                    // locations and people.
                    foreach (var wgcc in workGroup?.WorkGroupCostCentres)
                    {
                        if (wgcc?.CostCentres == null)
                            continue;

                        if ((wgcc.CostCentres.IsSelectable && wgcc.CostCentres.Description != null && wgcc.CostCentres.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase))
                             || (wgcc.CostCentres.Barcode != null && wgcc.CostCentres.Barcode.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgcc.CostCentres as T);
                        }
                    }
                    break;

                case Entities.Product:
                    // Products follow the same description-or-barcode rule. Link rows with a null
                    // Products reference are skipped.
                    foreach (var wgp in workGroup?.WorkGroupProducts)
                    {
                        if (wgp?.Products == null)
                            continue;

                        if ((wgp.Products.IsSelectable && wgp.Products.Description != null && wgp.Products.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase))
                             || (wgp.Products.Barcode != null && wgp.Products.Barcode.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgp.Products as T);
                        }
                    }
                    break;

                case Entities.ProblemType:
                    // Problem types are matched on Code instead of Barcode, and a Code match also
                    // ignores IsSelectable.
                    foreach (var wgpt in workGroup?.WorkGroupProblemTypes)
                    {
                        if (wgpt?.ProblemTypes == null)
                            continue;

                        if ((wgpt.ProblemTypes.IsSelectable && wgpt.ProblemTypes.Description != null && wgpt.ProblemTypes.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase))
                             || (wgpt.ProblemTypes.Code != null && wgpt.ProblemTypes.Code.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgpt.ProblemTypes as T);
                        }
                    }
                    break;

                case Entities.AssetType:
                    // Asset types use the same Description-or-Code rule as problem types.
                    foreach (var wgat in workGroup?.WorkGroupAssetTypes)
                    {
                        if (wgat?.AssetTypes == null)
                            continue;

                        if ((wgat.AssetTypes.IsSelectable && wgat.AssetTypes.Description != null && wgat.AssetTypes.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase))
                             || (wgat.AssetTypes.Code != null && wgat.AssetTypes.Code.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)))
                        {
                            filteredList.Add(wgat.AssetTypes as T);
                        }
                    }
                    break;
            }

            // The list is built eagerly, so the returned IQueryable is a LINQ-to-objects view of
            // this snapshot. Later Realm changes do not add or remove items from it, and further
            // query operators run in memory.
            return filteredList.AsQueryable();
        }

        /// <summary>
        /// Finds a locally stored file by name or file code
        /// </summary>
        public virtual FileDetails FindLocalFile(string _FileName, int _FileCode)
        {
            Log.Info("Getting offline file count");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                // Either condition is enough. If one record matches the name and another matches
                // the code, which one is returned depends on the order in which Realm yields them.
                // Null is returned when nothing matches.
                var file = realm.All<FileDetails>().FirstOrDefault(f => f.FileName.Equals(_FileName) || f.FileCode == _FileCode);

                var timeAfter = DateTime.Now;
                // Elapsed time of the lookup, measured from timeBefore.
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return file;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets number of images to be uploaded in sync queue
        /// </summary>
        public virtual int GetOfflinePhotoPendingCount()
        {
            Log.Info("Getting offline file count");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                // Counts sync-log entries for file uploads that are Pending or FailedToSubmit, so
                // failed submissions are counted as outstanding. No file-type filter is applied,
                // so every UploadFile entry is included, not only images.
                var fileList = GetSyncLogList().FindAll((c) => (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit)
                    && c.PellerelAction == PelleRelAction.UploadFile);

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");
                // Only the count leaves this method. The filtered list is discarded.
                return fileList.Count;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads when the current work group's tree data was last synced, taken from its
        /// OfflineSync record and converted to the device's local time.
        /// </summary>
        public virtual DateTimeOffset GetLastTreeSyncDate()
        {
            Log.Info("Getting last tree sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                // The default DateTimeOffset is kept when the work group is not stored, and it
                // goes through the same ToLocalTime conversion.
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastTreeSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                // ToLocalTime keeps the same instant and changes only the offset, so comparisons
                // with other DateTimeOffset values are unaffected.
                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the current work group's LastAssetsOfflineSync in local time, or the converted
        /// default when the work group is absent.
        /// </summary>
        public virtual DateTimeOffset GetLastAssetsOfflineSyncDate()
        {
            // The method name is logged at Debug level in addition to the Info message below.
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastAssetsOfflineSyncDate));
            Log.Info("Getting last assets offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastAssetsOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns LastProblemsOfflineSync for the current work group, using the same lookup,
        /// fallback and local-time conversion as the other sync-date getters.
        /// </summary>
        public virtual DateTimeOffset GetLastProblemsOfflineSyncDate()
        {
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastProblemsOfflineSyncDate));
            Log.Info("Getting last problems offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastProblemsOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns LastWorkOrdersOfflineSync for the work group identified by
        /// ApplicationState.WorkGroupCode, converted to local time.
        /// </summary>
        public virtual DateTimeOffset GetLastWorkOrdersOfflineSyncDate()
        {
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastWorkOrdersOfflineSyncDate));
            Log.Info("Getting last work orders offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastWorkOrdersOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the current work group's LastStockOfflineSync. Any exception from the Realm
        /// lookup is logged and rethrown.
        /// </summary>
        public virtual DateTimeOffset GetLastStockOfflineSyncDate()
        {
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastStockOfflineSyncDate));
            Log.Info("Getting last stock offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastStockOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns LastAssetBarcodesOfflineSync for the current work group, converted to local
        /// time.
        /// </summary>
        public virtual DateTimeOffset GetLastAssetBarcodesOfflineSyncDate()
        {
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastAssetBarcodesOfflineSyncDate));
            Log.Info("Getting last asset barcodes entities offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastAssetBarcodesOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns LastCoreDataSync for the current work group. Unlike most of the other getters,
        /// it writes only the Info log line before the lookup, with no Debug method-name line.
        /// </summary>
        public virtual DateTimeOffset GetLastCoreDataSyncDate()
        {
            Log.Info("Getting last core data sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastCoreDataSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns LastDeletedEntitiesOfflineSync for the current work group in local time, with
        /// the default value as the fallback when the work group is not found.
        /// </summary>
        public virtual DateTimeOffset GetLastDeletedEntitiesOfflineSyncDate()
        {
            Log.Debug(nameof(SyncManager) + " " + nameof(GetLastDeletedEntitiesOfflineSyncDate));
            Log.Info("Getting last deleted entities offline sync date");

            var timeBefore = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var workGroup =  realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                DateTimeOffset result = new DateTimeOffset();
                if (workGroup != null)
                {
                    result = workGroup.OfflineSync.LastDeletedEntitiesOfflineSync;
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {(timeAfter - timeBefore)}");

                return result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }


    }
}
