/*
 * Runs an asset audit screen. A scanned barcode is first matched against the locations, people and
 * cost centres of the user's workgroup, and a match sets that audit property instead of auditing
 * anything. Otherwise the asset is audited through SyncManager when ApplicationState.IsOnline is
 * set, or against the local Realm database when it is not, and the applied location, person or
 * cost centre and the audit date are written back to Asset and AssetSummary records. Offline
 * audits also queue a pending EntityUpdate so the change can be synced later. Results reach the
 * user through IAssetAuditView prompts, sounds and dialogs, and reach the list through
 * AssetSummaryListProxy refreshes, whose PageLoaded event makes the view reload its list and
 * audited count. Property field events on the static PropertyPresentationFields are hooked and
 * unhooked only by explicit actions, so the view must call them in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using BRARENEX.MobileBase.RFID;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using MobileBase;
using Newtonsoft.Json;
using Realms;
using GalmeVio;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Keeps no audit settings in fields. The user's AuditProperties record, keyed by
    /// ApplicationState.UserID, is read again from Realm on every audit, RFID count and offline
    /// update, so changes made on the properties screen take effect on the next scan.
    /// </summary>
    public class AssetAuditPresenter
    {
        /// <summary>
        /// Receives every sound, prompt, dialog, list notification and navigation request this
        /// presenter produces.
        /// </summary>
        private readonly IAssetAuditView m_View;

        /// <summary>
        /// Filled once in the constructor from PropertyPresentationFields.GetFields(); the list
        /// itself is not replaced later.
        /// </summary>
        public List<FoundationPresentationField> PropertyFields { get; }
        public AssetSummaryListProxy AssetSummaryListProxy { get; }
        /// <summary>
        /// Recomputed on every read, so each read runs the Realm count query in GetAuditedCount.
        /// </summary>
        public string AuditCountDisplay => $"Number of audited assets - {GetAuditedCount()}";

        /// <summary>
        /// Builds the list proxy with a single descending sort on D_AuditLastDate and one filter
        /// set for each entity type the user's security permits. The filter set entity type strings
        /// built here are the ones PropertyFieldsHighlightChangedAt later looks up, so the two
        /// places must use the same Entities values.
        /// </summary>
        public AssetAuditPresenter(IAssetAuditView _View)
        {
            Log.Debug($"AssetAuditPresenter - ctor");

            m_View = _View;
            PropertyFields = PropertyPresentationFields.GetFields();

            // The same "ListTypeAssets" key is given to both the sort provider and the filter
            // provider.
            var sortProvider = new SortProvider("ListTypeAssets", new[]
            {
                new SortPresentationItem("Last Audited", "D_AuditLastDate") { Order = SortOrder.Descending },
            });

            // Can end up empty when the user is allowed none of the three entity types, in which
            // case the list offers no filter sets.
            var filterSets = new List<FilterSet>();
            if (ApplicationState.UserSecurity.IsAllowedLocations)
            {
                filterSets.Add(new FilterSet(Entities.Locations.ToString(), SummaryListProxy.SubType.None, "Location"));
            }
            if (ApplicationState.UserSecurity.IsAllowedPeople)
            {
                filterSets.Add(new FilterSet(Entities.People.ToString(), SummaryListProxy.SubType.None, "Person"));
            }
            if (ApplicationState.UserSecurity.IsAllowedCostCentres)
            {
                filterSets.Add(new FilterSet(Entities.CostCentres.ToString(), SummaryListProxy.SubType.None, "Cost Centre"));
            }

            var filterProvider = new FilterProvider("ListTypeAssets", filterSets);

            AssetSummaryListProxy = new AssetSummaryListProxy(sortProvider, filterProvider);
            // From here on, every page the proxy loads makes the view reload its list and its
            // audited count.
            AssetSummaryListProxy.PageLoaded += AssetSummaryListProxyPageLoaded;
        }

        #region ActionSearch

        public void ActionPropertiesSelected()
        {
            Log.Debug($"AssetAuditPresenter ActionPropertiesSelected");

            m_View.NavigateToProperties();
        }

        /// <summary>
        /// Going back only removes the property field handlers; it is meant to pair with
        /// ActionSubscribeToPropertyFieldEvents.
        /// </summary>
        public void ActionBack()
        {
            Log.Debug($"AssetAuditPresenter ActionBack");

            ActionUnsubscribeToPropertyFieldEvents();
        }

        public void ActionSubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AssetAuditPresenter ActionSubscribeToPropertyFieldEvents");

            SubscribeToPropertyFieldEvents();
        }

        public void ActionUnsubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AssetAuditPresenter ActionUnsubscribeToPropertyFieldEvents");

            UnSubscribeToPropertyFieldEvents();
        }

        /// <summary>
        /// Returns true only when the barcode matched a location, person or cost centre and set
        /// that audit property. It returns false whenever an asset audit was attempted, whatever
        /// that audit's outcome. The checks run in a fixed order: location, then person, then cost
        /// centre. A barcode shared by a location and a person therefore sets only the location.
        /// </summary>
        public async Task<bool> ActionSearch(string _Barcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionSearch)}: Searching barcode '{_Barcode}'.");

            // The scanned sound plays before any lookup. On the offline audit path it plays a
            // second time inside PerformOfflineAudit.
            m_View.PlayBarcodeScannedSound();

            // First check if barcode is location/person/ccentre in users domain, then set the appropriate audit property
            var location = FindLocationInUsersWorkgroup(_Barcode);
            if (location != null)
            {
                Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionSearch)}: Found location, updating properties.");

                // Stores the matched record's Code, while the prompt below shows its DisplayName.
                PropertyPresentationFields.UpdateLocationPropertyAndNotifyFieldChanged(location.Code);
                m_View.PromptMessage($"'{location.DisplayName}' set as Location property.", Constants.MessageType.Normal);
                return true;
            }

            var person = FindPersonInUsersWorkgroup(_Barcode);
            if (person != null)
            {
                Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionSearch)}: Found person, updating properties.");

                PropertyPresentationFields.UpdatePersonPropertyAndNotifyFieldChanged(person.Code);
                m_View.PromptMessage($"'{person.DisplayName}' set as Person property.", Constants.MessageType.Normal);
                return true;
            }

            var costCentre = FindCostCentreInUsersWorkgroup(_Barcode);
            if (costCentre != null)
            {
                Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionSearch)}: Found cost centre, updating properties.");

                PropertyPresentationFields.UpdateCostCentrePropertyAndNotifyFieldChanged(costCentre.Code);
                m_View.PromptMessage($"'{costCentre.DisplayName}' set as Cost Centre property.", Constants.MessageType.Normal);
                return true;
            }

            // No properties found from barcode, so proceed with an asset audit
            if (ApplicationState.IsOnline)
            {
                await PerformOnlineAudit(_Barcode);
            }
            else
            {
                await PerformOfflineAudit(_Barcode);
            }

            // The audited count is refreshed only after an asset audit attempt; the
            // property-setting branches above return before reaching this line.
            m_View.NotifyRefreshAuditedCount();

            return false;
        }

        /// <summary>
        /// RFID tags skip the location, person and cost centre lookup and go straight to auditing.
        /// Online, all tags are sent in one batch request; offline, each tag is matched locally one
        /// at a time. The list must not be null, because Count() is called on it for the log line.
        /// </summary>
        public async Task ActionRfidAudit(List<string> _RfidTags)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionRfidAudit)}: Auditing {_RfidTags.Count()} RFID tags.");

            if (ApplicationState.IsOnline)
            {
                await PerformOnlineAuditByRfid(_RfidTags);
            }
            else
            {
                await PerformOfflineAuditByRfid(_RfidTags);
            }
        }       

        /// <summary>
        /// Uses the supplied item when given and otherwise takes the item at _Index from the proxy.
        /// When online, navigation waits until FetchMiniAsset for the item's code has completed.
        /// </summary>
        public async Task ActionListItemSelectedAtAsync(int _Index, ISummaryListItem _SummaryListItem = null)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionListItemSelectedAtAsync)}: Searching _Index '{_Index}'.");

            var item = _SummaryListItem ?? AssetSummaryListProxy.GetAt(_Index);
            if (ApplicationState.IsOnline)
            {
                await SyncManager.Instance.FetchMiniAsset(item.Code);
            }
            m_View.NavigateToItem(item);
        }

        /// <summary>
        /// The manual-audit permission is checked before anything else. A long press reuses
        /// ActionSearch with the item's barcode, so it goes through the same location, person and
        /// cost centre checks as a scan does.
        /// </summary>
        public async Task ActionListItemLongPressAuditAsync(int _Index, ISummaryListItem _SummaryListItem = null)
        {
            if (!ApplicationState.UserSecurity.IsManualAuditAllowed)
            {
                Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionListItemLongPressAuditAsync)}: Manual audit not allowed.");
                m_View.PromptMessage("Manual audit not allowed.", Constants.MessageType.Warning);
                return;
            }

            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionListItemLongPressAuditAsync)}: Searching _Index '{_Index}'.");

            var item = _SummaryListItem ?? AssetSummaryListProxy.GetAt(_Index);
            // A null item, from a missing supplied item and an index with no entry, makes the long
            // press do nothing.
            if (item != null)
            {
                await ActionSearch(item.Barcode);
                Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(ActionListItemLongPressAuditAsync)}: Long Press Audit for barcode '{item.Barcode}'.");
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Branches on the Success flag and the IsInUserDomain value. Success with True applies the
        /// returned asset locally. Success with any other domain value shows the server error. A
        /// failure with True or False shows the error. A failure with NotFound or any other value
        /// plays the not-found sound and offers to create a new record for the barcode.
        /// </summary>
        private async Task PerformOnlineAudit(string _Barcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOnlineAudit)}: _Barcode '{_Barcode}'.");

            var results = await PerformAuditRequestAsync(_Barcode);

            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOnlineAudit)}: Success={results.Success} " +
                          $"Error={results.Error} Domain={results.IsInUserDomain}");

            if (results.Success)
            {
                // Audited successfully
                switch (results.IsInUserDomain)
                {
                    case IsRecordInUserDomain.True:

                        m_View.PlayBarcodeScannedSound();

                        // The response Value is turned into a string and parsed as JSON into a
                        // UiAssetMini.
                        var assetMini = JsonConvert.DeserializeObject<UiAssetMini>(results.Value.ToString());

                        // Update audit properties
                        UpdateAssetAndNotifyListAndDetailChanged(assetMini);
                        break;
                    case IsRecordInUserDomain.NotFound:
                    case IsRecordInUserDomain.False:
                        m_View.PlayBarcodeNotFoundSound();
                        // The dialog task is not awaited, so this method finishes and ActionSearch
                        // refreshes the count while the dialog may still be open.
                        m_View.NotifyShowDialogAsync("Error", results.Error, "", "OK", IconType.Info);
                        break;
                    default:
                        m_View.PlayBarcodeNotFoundSound();
                        m_View.NotifyShowDialogAsync("Error", results.Error, "", "OK", IconType.Info);
                        break;
                }
            }
            else
            {
                switch (results.IsInUserDomain)
                {
                    case IsRecordInUserDomain.True:
                    case IsRecordInUserDomain.False:
                        m_View.PlayBarcodeNotFoundSound();

                        m_View.NotifyShowDialogAsync("Error", results.Error, "", "OK", IconType.Info);

                        break;

                    // Check if its just not in the audit results, in which case find the asset
                    case IsRecordInUserDomain.NotFound:

                        m_View.PlayBarcodeNotFoundSound();

                        // Opens the create-entity choice for an unknown barcode and waits for the
                        // user's answer before returning.
                        await CreateOutcomesAndNotifyFromResult(_Barcode);

                        break;

                    default:
                        m_View.PlayBarcodeNotFoundSound();

                        await CreateOutcomesAndNotifyFromResult(_Barcode);

                        break;
                }
            }
        }

        /// <summary>
        /// Handles each response the same way as a single barcode audit, except that a failed
        /// NotFound response only plays the not-found sound and never offers to create a record.
        /// The list is refreshed once, after all responses have been handled.
        /// </summary>
        private async Task PerformOnlineAuditByRfid(List<string> _RfidTags)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOnlineAuditByRfid)}");

            var results = await PerformAuditRequestByRfidAsync(_RfidTags);

            // An empty response list produces no sound and no list refresh.
            if (results.Any())
            {
                foreach (var result in results)
                {
                    Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOnlineAudit)}: Success={result.Success} " +
                              $"Error={result.Error} Domain={result.IsInUserDomain}");

                    if (result.Success)
                    {
                        switch (result.IsInUserDomain)
                        {
                            case IsRecordInUserDomain.True:
                                m_View.PlayBarcodeScannedSound();

                                var assetMini = JsonConvert.DeserializeObject<UiAssetMini>(result.Value.ToString());

                                UpdateAssetAndNotifyListAndDetailChanged(assetMini);
                                break;
                            case IsRecordInUserDomain.NotFound:
                            case IsRecordInUserDomain.False:
                                m_View.PlayBarcodeNotFoundSound();
                                m_View.NotifyShowDialogAsync("Error", result.Error, "", "OK", IconType.Info);
                                break;
                            default:
                                m_View.PlayBarcodeNotFoundSound();
                                m_View.NotifyShowDialogAsync("Error", result.Error, "", "OK", IconType.Info);
                                break;
                        }
                    }
                    else
                    {
                        switch (result.IsInUserDomain)
                        {
                            case IsRecordInUserDomain.True:
                            case IsRecordInUserDomain.False:
                                m_View.PlayBarcodeNotFoundSound();

                                m_View.NotifyShowDialogAsync("Error", result.Error, "", "OK", IconType.Info);
                                break;
                            case IsRecordInUserDomain.NotFound:
                                m_View.PlayBarcodeNotFoundSound();
                                break;
                            default:
                                m_View.PlayBarcodeNotFoundSound();
                                break;
                        }
                    }
                }
                AssetSummaryListProxy.Refresh(true);
            }
        }

        /// <summary>
        /// Three outcomes. An asset that is found and belongs to the user's workgroup is updated
        /// locally and queued for sync. A barcode that matches an HcBarcodeItem gets the "not in
        /// your domain" dialog. Anything else, including an asset found outside the workgroup with
        /// no matching HcBarcodeItem, is offered for creation.
        /// </summary>
        private async Task PerformOfflineAudit(string _Barcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOfflineAudit)}: Searching _Barcode '{_Barcode}'.");

            m_View.PlayBarcodeScannedSound();

            // Check if Barcode already exists in DB
            var asset = FindAsset(_Barcode, out HcBarcodeItem hcBarcodeItem);

            // If barcode belongs to Asset
            if (asset != null && IsAssetContainedInUsersWorkgroup(asset))
            {
                UpdateAssetAndNotifyListAndDetailChanged(asset);
            }
            else
            {
                // Checks the barcode item's Data against the scanned barcode again, using the
                // configured barcode comparison.
                if (hcBarcodeItem != null && hcBarcodeItem.Data.Equals(_Barcode, AppSettings.BarcodeStringComparison))
                {
                    m_View.NotifyShowDialogAsync("Error", $"'{_Barcode}' exists but is not in " +
                        $"your domain. Cannot audit.", "", "OK", IconType.Info);
                }
                else
                {
                    await CreateOutcomesAndNotifyFromResult(_Barcode);
                }
            }
        }

        /// <summary>
        /// Plays the scanned sound once, whether or not the list is empty. Tags that match no asset
        /// are skipped silently. An asset outside the workgroup is reported only when an
        /// HcBarcodeItem matches that asset's barcode, and one dialog is requested per such tag.
        /// </summary>
        private async Task PerformOfflineAuditByRfid(List<string> _RfidTags)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformOfflineAuditByRfid)}");

            m_View.PlayBarcodeScannedSound();

            if (_RfidTags.Any())
            {
                foreach (var rfidTag in _RfidTags)
                {
                    // Check if Barcode already exists in DB
                    var asset = FindAssetByRfid(rfidTag, out HcBarcodeItem hcBarcodeItem);

                    // If barcode belongs to Asset
                    if (asset != null && IsAssetContainedInUsersWorkgroup(asset))
                    {
                        UpdateAssetAndNotifyListAndDetailChanged(asset);
                    }
                    else
                    {
                        if (asset != null)
                        {
                            // Here the barcode item was looked up by the asset's barcode rather
                            // than by the tag, so the comparison is against asset.Barcode.
                            if (hcBarcodeItem != null && hcBarcodeItem.Data.Equals(asset.Barcode, AppSettings.BarcodeStringComparison))
                            {
                                m_View.NotifyShowDialogAsync("Error", $"'{asset.Barcode}' exists but is not in " +
                                    $"your domain. Cannot audit.", "", "OK", IconType.Info);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a location, person or cost centre code only when its Apply flag is set, and null
        /// otherwise. The asset code comes from the local AssetSummary with a matching barcode;
        /// when there is none, it is null and the barcode alone identifies the asset.
        /// </summary>
        private async Task<AssetAuditResponse> PerformAuditRequestAsync(string _Barcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformAuditRequestAsync)}: Searching _Barcode '{_Barcode}'.");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // An AuditProperties record for the current user ID must exist. Find returns null
            // otherwise, and the Apply flag reads below would then throw.
            var auditProperties = realm.Find<AuditProperties>(ApplicationState.UserID);

            // Identify the Asset and pass Code to PerformAudit, otherwise Barcode will be used to Audit
            var assetCode = realm.All<AssetSummary>().SingleOrDefault(a => a.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison))?.Code;
            var locationCode = auditProperties.ApplyLocation ? auditProperties.LocationCode : null;
            var personCode = auditProperties.ApplyPerson ? auditProperties.PersonCode : null;
            var costCentreCode = auditProperties.ApplyCostCentre ? auditProperties.CostCentreCode : null;
            return await SyncManager.Instance.AuditAssetMiniAsync(_Barcode, assetCode, locationCode, personCode, costCentreCode);
        }

        /// <summary>
        /// Uses the same Apply-flag filtering as the barcode request, then bundles the three codes
        /// with every tag into one AuditRfidProperties request.
        /// </summary>
        private async Task<List<AssetAuditResponse>> PerformAuditRequestByRfidAsync(List<string> _RfidTags)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PerformAuditRequestByRfidAsync)}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var auditProperties = realm.Find<AuditProperties>(ApplicationState.UserID);

            var locationCode = auditProperties.ApplyLocation ? auditProperties.LocationCode : null;
            var personCode = auditProperties.ApplyPerson ? auditProperties.PersonCode : null;
            var costCentreCode = auditProperties.ApplyCostCentre ? auditProperties.CostCentreCode : null;

            var rfidAudit = new AuditRfidProperties
            {
                CostCentre = costCentreCode,
                Location = locationCode,
                Person = personCode,
                RFIDs = _RfidTags
            };
            var result = await SyncManager.Instance.RfidAuditAssetMiniAsync(rfidAudit);
            return result;
        }

        /// <summary>
        /// Applies a server audit response to the local Asset and to the local AssetSummary, each
        /// only when it exists locally, in two separate write transactions. No EntityUpdate is
        /// queued, unlike the offline overload.
        /// </summary>
        private void UpdateAssetAndNotifyListAndDetailChanged(UiAssetMini _AssetMini)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(UpdateAssetAndNotifyListAndDetailChanged)}: _AssetMini {_AssetMini.Code} {_AssetMini.Description}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var asset = realm.Find<Asset>(_AssetMini.Code);
            if (asset != null)
            {
                // Managed Realm objects can only be changed inside a write transaction; the using
                // block disposes the transaction if Commit is never reached.
                using (var trans = realm.BeginWrite())
                {
                    // Update asset audit properties
                    asset.LocationCode = _AssetMini.LocationCode;
                    asset.PersonCode = _AssetMini.PersonCode;
                    asset.CostCentreCode = _AssetMini.CostCentreCode;
                    // The response date and time strings are joined with a space and parsed
                    // together. If the result does not parse, LastAuditDate keeps its previous
                    // value while the codes are still updated.
                    if (DateTimeOffset.TryParse($"{_AssetMini.LastAuditDate} {_AssetMini.LastAuditTime}", out var lastAudit))
                    {
                        asset.LastAuditDate = lastAudit;
                    }

                    // The true argument makes Add update the existing record with the same primary
                    // key instead of inserting a duplicate.
                    realm.Add(asset, true);

                    trans.Commit();
                }
            }

            var assetSummary = realm.Find<AssetSummary>(_AssetMini.Code);
            if (assetSummary != null)
            {
                using (var trans = realm.BeginWrite())
                {
                    // Update asset audit properties
                    assetSummary.LocationCode = _AssetMini.LocationCode;
                    assetSummary.PersonCode = _AssetMini.PersonCode;
                    assetSummary.CostCentreCode = _AssetMini.CostCentreCode;
                    if (DateTimeOffset.TryParse($"{_AssetMini.LastAuditDate} {_AssetMini.LastAuditTime}", out var lastAudit))
                    {
                        assetSummary.LastAuditDate = lastAudit;
                    }

                    realm.Add(assetSummary, true);

                    trans.Commit();
                }
            }

            // Runs after both writes, so the refreshed list reads the updated summary fields.
            AssetSummaryListProxy.ApplySearchFiltersSortThenRefresh(false, true);
        }

        /// <summary>
        /// Offline audit. Builds a payload holding only the applied property codes plus
        /// LastAuditDate, which is always included. For example, with only ApplyLocation set, the
        /// payload has two keys: LocationCode and LastAuditDate. The queued EntityUpdate and the
        /// asset change are committed in one transaction, so either both are saved or neither is.
        /// No AssetSummary record is written here.
        /// </summary>
        private void UpdateAssetAndNotifyListAndDetailChanged(Asset _Asset)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(UpdateAssetAndNotifyListAndDetailChanged)}: _Asset {_Asset.Code} {_Asset.Description}");


            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var auditProperties = realm.Find<AuditProperties>(ApplicationState.UserID);
            // One local timestamp is shared by the payload, the EntityUpdate's ActualDateTime and
            // the asset's LastAuditDate, so all three agree.
            var lastAuditDate = DateTimeOffset.Now;
            var changedFields = new Dictionary<string, string>();
            if (auditProperties.ApplyLocation)
            {
                changedFields.Add("LocationCode", auditProperties.LocationCode);
            }
            if (auditProperties.ApplyPerson)
            {
                changedFields.Add("PersonCode", auditProperties.PersonCode);
            }
            if (auditProperties.ApplyCostCentre)
            {
                changedFields.Add("CostCentreCode", auditProperties.CostCentreCode);
            }
            // DateTimeOffset.ToString() without a format follows the current culture, so the
            // payload date text depends on device settings.
            changedFields.Add("LastAuditDate", lastAuditDate.ToString());

            using (var trans = realm.BeginWrite())
            {
                // Save entity update for it to be synced
                var entityUpdate = new EntityUpdate
                {
                    PhoneCode = DateTimeOffset.UtcNow.Ticks.ToString(),
                    EntityCode = _Asset.Code,
                    Entity = Entities.Asset,
                    PellerelAction = PelleRelAction.Update,
                    RequestStatus = RequestStatusEnum.Pending,
                    User = ApplicationState.UserID,
                    ActualDateTime = lastAuditDate,
                    PayLoad = JsonConvert.SerializeObject(changedFields)
                };
                // Added with update false, so a new record is inserted rather than merged into an
                // existing one. Its PhoneCode is the current UTC tick count as text.
                realm.Add(entityUpdate, false);

                // Update asset audit properties
                if (auditProperties.ApplyLocation)
                {
                    _Asset.LocationCode = auditProperties.LocationCode;
                    // The related Locations object is looked up by code; FirstOrDefault leaves the
                    // link null when no local record has that code, while LocationCode is still
                    // set.
                    _Asset.Location = realm.All<Locations>().FirstOrDefault(x => x.Code == auditProperties.LocationCode);
                }
                if (auditProperties.ApplyPerson)
                {
                    _Asset.PersonCode = auditProperties.PersonCode;
                    _Asset.Person = realm.All<People>().FirstOrDefault(x => x.Code == auditProperties.PersonCode);
                }
                if (auditProperties.ApplyCostCentre)
                {
                    _Asset.CostCentreCode = auditProperties.CostCentreCode;
                    _Asset.CostCentre = realm.All<CostCentres>().FirstOrDefault(x => x.Code == auditProperties.CostCentreCode);
                }
                // Set even when no Apply flag is on, so an audit always records its time.
                _Asset.LastAuditDate = lastAuditDate;

                realm.Add(_Asset, true);

                trans.Commit();
            }

            // Refreshes the list so the row shows the new audit date and codes without a separate
            // fetch.
            AssetSummaryListProxy.ApplySearchFiltersSortThenRefresh(false, false);
        }

        /// <summary>
        /// Reads the user's workgroup by ApplicationState.WorkGroupCode, loads its location links
        /// into memory and compares barcodes there. A missing workgroup makes the null-conditional
        /// chain return null, meaning no match. Two workgroup locations with the same barcode make
        /// SingleOrDefault throw.
        /// </summary>
        private Locations FindLocationInUsersWorkgroup(string _FromBarcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(FindLocationInUsersWorkgroup)}: _FromBarcode {_FromBarcode}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var workgroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode)?.WorkGroupLocations?.ToList();
            var locations = workgroup?.Select(wgl => wgl.Locations);

            // The scanned barcode is the instance Equals is called on, so it must not be null.
            return locations?.SingleOrDefault(l => _FromBarcode.Equals(l.Barcode, AppSettings.BarcodeStringComparison));
        }

        /// <summary>
        /// Same lookup as for locations, applied to the workgroup's people links.
        /// </summary>
        private People FindPersonInUsersWorkgroup(string _FromBarcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(FindPersonInUsersWorkgroup)}: _FromBarcode {_FromBarcode}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var workgroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode)?.WorkGroupPeople?.ToList();
            var people = workgroup?.Select(wgp => wgp.People);

            return people?.SingleOrDefault(p => _FromBarcode.Equals(p.Barcode, AppSettings.BarcodeStringComparison));
        }
        
        /// <summary>
        /// Same lookup as for locations, applied to the workgroup's cost centre links.
        /// </summary>
        private CostCentres FindCostCentreInUsersWorkgroup(string _FromBarcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(FindCostCentreInUsersWorkgroup)}: _FromBarcode {_FromBarcode}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var workgroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode)?.WorkGroupCostCentres?.ToList();
            var costCentres = workgroup?.Select(wgc => wgc.CostCentres);

            return costCentres?.SingleOrDefault(c => _FromBarcode.Equals(c.Barcode, AppSettings.BarcodeStringComparison));
        }

        /// <summary>
        /// Looks up the asset and the HcBarcodeItem separately by the same barcode, so either, both
        /// or neither may be null. Duplicate matches under the configured comparison make
        /// SingleOrDefault throw.
        /// </summary>
        private Asset FindAsset(string _FromBarcode, out HcBarcodeItem _HcBarcodeItem)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(FindAsset)}: _FromBarcode {_FromBarcode}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var asset = realm.All<Asset>().SingleOrDefault(a => a.Barcode.Equals(_FromBarcode, AppSettings.BarcodeStringComparison));
            _HcBarcodeItem = realm.All<HcBarcodeItem>().SingleOrDefault(a => a.Data.Equals(_FromBarcode, AppSettings.BarcodeStringComparison));

            return asset;
        }

        /// <summary>
        /// Tries the raw tag first and then its ToAscii form. The HcBarcodeItem is found through
        /// the matched asset's barcode, not through the tag, and is null whenever no asset matched.
        /// </summary>
        private Asset FindAssetByRfid(string _FromRfid, out HcBarcodeItem _HcBarcodeItem)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(FindAssetByRfid)}: _FromRfidTag {_FromRfid}");

            var asciiValue = _FromRfid.ToAscii();

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var asset = realm.All<Asset>().SingleOrDefault(a => a.RFID.Equals(_FromRfid, AppSettings.RfidStringComparison));
            // The second query runs only when the raw tag matched nothing and the converted value
            // is non-empty.
            if (asset == null && !string.IsNullOrEmpty(asciiValue))
            {
                asset = realm.All<Asset>().SingleOrDefault(a => a.RFID.Equals(asciiValue, AppSettings.RfidStringComparison));
            }
            if (asset != null)
            {
                _HcBarcodeItem = realm.All<HcBarcodeItem>().SingleOrDefault(a => a.Data.Equals(asset.Barcode, AppSettings.BarcodeStringComparison));
            }
            else
            {
                _HcBarcodeItem = null;
            }

            return asset;
        }

        /// <summary>
        /// Membership is decided by barcode equality under the configured comparison, not by object
        /// identity. The user's workgroup must exist, because its asset links are read without a
        /// null check.
        /// </summary>
        private bool IsAssetContainedInUsersWorkgroup(Asset _Asset)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(IsAssetContainedInUsersWorkgroup)}: _Asset {_Asset.Code} {_Asset.Description}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var workgroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            return workgroup.WorkGroupAssets.ToList().Select(w => w.Asset).Any(a => _Asset.Barcode.Equals(a.Barcode, AppSettings.BarcodeStringComparison));
        }

        /// <summary>
        /// Offers exactly three outcomes, asset, location and person, each carrying the barcode.
        /// Navigation happens only when the user picks one; a null result means the dialog was
        /// dismissed and nothing else happens.
        /// </summary>
        private async Task CreateOutcomesAndNotifyFromResult(string _Barcode)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(CreateOutcomesAndNotifyFromResult)}: _Barcode '{_Barcode}'.");

            var outcome = await m_View.PresentOutcomesForResult("Not Found",
                    $"'{_Barcode}' does not exists. Select an option:",
                    new CreateOutcome(Entities.Asset.ToString(), _Barcode),
                    new CreateOutcome(Entities.Location.ToString(), _Barcode),
                    new CreateOutcome(Entities.Person.ToString(), _Barcode));
            if (outcome != null)
            {
                m_View.NavigateToCreateEntity(outcome.Title, outcome.Type, outcome.Barcode);
            }
        }

        #endregion

        #region Property Methods

        /// <summary>
        /// Adds handlers to static events. Calling this twice without unsubscribing attaches each
        /// handler twice, and each event would then notify the view twice.
        /// </summary>
        private void SubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AssetAuditPresenter - SubscribeToPropertyFieldEvents");

            PropertyPresentationFields.OnFieldsChanged += PropertyFieldsChanged;
            PropertyPresentationFields.OnFieldValueChangeAt += PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldHighlightChangeAt += PropertyFieldsHighlightChangedAt;
            PropertyPresentationFields.OnFieldPickerSelectedAt += PropertyFieldPickerSelectedAt;
        }

        private void UnSubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AssetAuditPresenter - UnSubscribeToPropertyFieldEvents");

            PropertyPresentationFields.OnFieldsChanged -= PropertyFieldsChanged;
            PropertyPresentationFields.OnFieldValueChangeAt -= PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldHighlightChangeAt -= PropertyFieldsHighlightChangedAt;
            PropertyPresentationFields.OnFieldPickerSelectedAt -= PropertyFieldPickerSelectedAt;
        }

        /// <summary>
        /// Forwards a whole-list change to the view.
        /// </summary>
        private void PropertyFieldsChanged(object _Sender, EventArgs _E)
        {
            Log.Debug($"AssetAuditPresenter - PropertyFieldsChanged");

            m_View.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Forwards a single field change by its index.
        /// </summary>
        private void PropertyFieldsValueChangeAt(object _Sender, int _Index)
        {
            Log.Debug($"AssetAuditPresenter - PropertyFieldsValueChangeAt Index {_Index}");

            m_View.NotifyPropertyChangedAt(_Index);
        }

        /// <summary>
        /// The sender must be a SelectableEntityPresentationField, or the cast throws. FieldId
        /// LocationCode maps to the Locations set and PersonCode to the People set, and any other
        /// id falls through to the CostCentres set. Highlighting adds the field's value as a filter
        /// item; removing the highlight clears every item in that set, not just this one.
        /// </summary>
        private void PropertyFieldsHighlightChangedAt(object _Sender, int _Index)
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(PropertyFieldsHighlightChangedAt)}: _Index '{_Index}'.");

            var propertyField = (SelectableEntityPresentationField)_Sender;

            string entityType;

            if (propertyField.FieldId.Equals("LocationCode"))
            {
                entityType = Entities.Locations.ToString();
            }
            else if (propertyField.FieldId.Equals("PersonCode"))
            {
                entityType = Entities.People.ToString();
            }
            else
            {
                entityType = Entities.CostCentres.ToString();
            }

            // Find our FilterSet to add/clear filter items
            var filterSet = AssetSummaryListProxy.FilterProvider.AvailableFilterSets.Find(fs => fs.EntityType.Equals(entityType));

            if (propertyField.IsHighlighted)
            {
                filterSet.Add(new FilterPresentationItem(propertyField.DisplayValue, propertyField.ItemCode));
            }
            else
            {
                filterSet.ClearAll();
            }
            // Re-applies search, filters and sort so the list reflects the filter that was just
            // added or cleared.
            AssetSummaryListProxy.ApplySearchFiltersSortThenRefresh(false, false);
        }

        /// <summary>
        /// Hands the field and position to the view to open the tree picker.
        /// </summary>
        private void PropertyFieldPickerSelectedAt(object _Sender, PickerSelectedEventArgs _SelectedEventArgs)
        {
            Log.Debug($"AssetAuditPresenter - PropertyFieldPickerSelectedAt {_SelectedEventArgs.Field} {_SelectedEventArgs.Position}");

            m_View.NavigateToTreePicker(_SelectedEventArgs.Field, _SelectedEventArgs.Position);
        }

        #endregion

        /// <summary>
        /// Refreshes both the list and the audited count, because a new page can change what the
        /// count reflects.
        /// </summary>
        private void AssetSummaryListProxyPageLoaded(object _Sender, EventArgs _E)
        {
            Log.Debug($"AssetAuditPresenter - AssetSummaryListProxyPageLoaded");

            m_View.NotifyListChanged();
            m_View.NotifyRefreshAuditedCount();
        }

        /// <summary>
        /// A code is used only when it is non-empty and its Apply flag is set; otherwise it becomes
        /// an empty string. Online, the server does the counting. Offline, it counts the workgroup
        /// assets that match every used code, ignoring case, and that have a non-empty RFID. For
        /// example, with only location L1 applied, the test is LocationCode equals L1 and RFID not
        /// empty.
        /// </summary>
        public async Task<int> GetRfidCount()
        {
            Log.Debug($"{nameof(AssetAuditPresenter)} - {nameof(GetRfidCount)}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var auditProperties = realm.Find<AuditProperties>(ApplicationState.UserID);

            var locationCode = !string.IsNullOrEmpty(auditProperties.LocationCode) && auditProperties.ApplyLocation ? auditProperties.LocationCode : string.Empty;
            var personCode = !string.IsNullOrEmpty(auditProperties.PersonCode) && auditProperties.ApplyPerson ? auditProperties.PersonCode : string.Empty;
            var costCentreCode = !string.IsNullOrEmpty(auditProperties.CostCentreCode) && auditProperties.ApplyCostCentre ? auditProperties.CostCentreCode : string.Empty;

            if (ApplicationState.IsOnline)
            {
                var count = await SyncManager.Instance.FetchAssetRfidCount(locationCode, personCode, costCentreCode);
                return count;
            }

            var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            // Loads the workgroup's assets into memory, so AsQueryable runs the combined
            // expression with LINQ to Objects rather than against Realm.
            var assets = workGroup.WorkGroupAssets.ToList().Select(wg => wg.Asset).AsQueryable();
            var criteria = new List<Expression<Func<Asset, bool>>>();

            if (!string.IsNullOrEmpty(locationCode))
            {
                criteria.Add(x => string.Equals(x.LocationCode, locationCode, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(personCode))
            {
                criteria.Add(x => string.Equals(x.PersonCode, personCode, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(costCentreCode))
            {
                criteria.Add(x => string.Equals(x.CostCentreCode, costCentreCode, StringComparison.OrdinalIgnoreCase));
            }
            // This criterion is always added, so the list is never empty and lastExpression is
            // never null after the loop.
            criteria.Add(x => !String.IsNullOrEmpty(x.RFID));
            Expression<Func<Asset, bool>> lastExpression = null;
            foreach (var expression in criteria)
            {
                // Each step rewrites the previous body so that it uses the current expression's
                // parameter, then joins the two bodies with AndAlso. With three criteria the
                // result is ((c1 AND c2) AND c3) over one shared parameter.
                lastExpression = lastExpression == null
                    ? expression
                    : Expression.Lambda<Func<Asset, bool>>(
                        Expression.AndAlso(
                            new SummaryListProxy.SwapVisitor(lastExpression.Parameters[0], expression.Parameters[0]).Visit(lastExpression.Body),
                            expression.Body),
                        expression.Parameters);
            }

            var result = assets.Count(lastExpression);
            return result;
        }

        /// <summary>
        /// Counts assets whose LastAuditDate falls between UnauditedPeriod minutes ago and now. For
        /// example, a period of 60 counts audits from the last hour. Online it counts every local
        /// AssetSummary; offline it counts only the workgroup's Asset records. Any exception is
        /// written to the console and rethrown.
        /// </summary>
        public int GetAuditedCount()
        {
            Log.Debug($"AssetAuditPresenter - GetAuditedCount");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var count = 0;
            try
            {
                if (ApplicationState.IsOnline)
                {
                    // Counts assets with an audit date inside the window, using the locally synced
                    // summaries rather than the workgroup's assets.
                    count = realm.All<AssetSummary>().Count(a => a.LastAuditDate >= DateTimeOffset.Now.AddMinutes(-AppSettings.Instance.UnauditedPeriod)
                                                                                  && a.LastAuditDate <= DateTimeOffset.Now);
                }
                else
                {
                    var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    // Same in-memory workgroup asset list as in GetRfidCount, filtered by the same
                    // time window as the online branch.
                    var assets = workGroup.WorkGroupAssets.ToList().Select(wg => wg.Asset).AsQueryable();

                    count = assets.Count(a => a.LastAuditDate >= DateTimeOffset.Now.AddMinutes(-AppSettings.Instance.UnauditedPeriod)
                                                && a.LastAuditDate <= DateTimeOffset.Now);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown unchanged, so callers, including the
                // AuditCountDisplay getter, receive it.
                Console.WriteLine(e);
                throw;
            }

            return count;
        }
    }
}
