/*
 * Saves one edit from the edit screen. The changed field values are wrapped in an update request
 * and stored in Realm as a pending EntityUpdate. That request is then either sent to the server
 * straight away when the app is online, or applied to the local Realm objects when it is offline.
 * Online, the entity code the server returns is used to reload the saved record into
 * m_SavedSelectable; offline, the local entity is created or updated, and an action is also
 * attached to its parent problem or work order. Afterwards the caller's item dictionary is
 * emptied, the presenter is pointed at the resulting code, and its fields and view are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using Realms;

namespace PelleRel.Common.Presentation
{
    // The EditPresenter class.
    public partial class EditPresenter
    {
        /// <summary>
        /// Returns the code the view should treat as the saved entity: the server's code when
        /// online, the existing code or the new phone stamp when offline, and the action code for
        /// problem or work order actions. _Items is cleared by this method, so callers must not
        /// expect its values to remain after the call.
        /// </summary>
        public async Task<string> PerformSaveAsync(Dictionary<string, string> _Items, string _PellerelAction)
        {
            // Stays empty for an empty _Items and for a rejected online send, and that empty value
            // is what callers receive in those cases.
            var _EntityCode = string.Empty;

            Log.Debug($"{"EditPresenter"} {"PerformSaveAsync"} Items count = {_Items.Count} PellerelAction: {_PellerelAction}");

            // With no changed items nothing is stored, sent or refreshed, and the method returns
            // the empty code.
            if (_Items.Any())
            {
                // Get NodeId. This is a phone ordinal stamp. The guid used in the old Android device version is not monotonic for initial sorting on descending.

                var _Now = DateTimeOffset.UtcNow;

                // Ticks count 100-nanosecond intervals, so two saves one millisecond apart differ
                // by 10,000; while the counts keep the same number of digits, string order equals
                // time order. The same value becomes PhoneCode, the lookup key used below, and the
                // fallback entity code offline.
                var _NodeId = _Now.Ticks.ToString();

                // Perform.

                var _LocalUiEntityUpdate = new UiEntityUpdate
                {
                    EntityType = m_EntityType,
                    EntityCode = m_EntityCode,
                    PhoneCode = _NodeId,
                    ActionCode = m_ActionCode,
                    User = ApplicationState.UserID,
                    ActualDateTime = _Now.ToString(),
                    Items = _Items,
                    PellerelAction = _PellerelAction
                };

                // Open Realm instance.

                var _RealmInstance = Realm.GetInstance(Configuration.GetRealmConfiguration());

                // As we have all our data, let's try to save the new update request in our local database using a transaction. Set status to pending.

                using (Transaction _DbTransaction = _RealmInstance.BeginWrite())
                {
                    // The record is written as Pending before any network call, so an update that
                    // fails to send, or is made offline, is still kept in the local database.
                    _RealmInstance.Add(new EntityUpdate(_LocalUiEntityUpdate) { RequestStatus = RequestStatusEnum.Pending });

                    _DbTransaction.Commit();
                }

                // Send the update if App is Online.

                if (ApplicationState.IsOnline)
                {
                    Log.Debug("EditPresenter - ActionSaveAsync is valid, is on-line, send update");

                    // Find looks up by primary key, so this reloads the record just committed only
                    // because that record is stored under the _NodeId value given as PhoneCode.
                    var _EntityUpdate = _RealmInstance.Find<EntityUpdate>(_NodeId);

                    var _ServerEntityUpdate = _EntityUpdate.ToServerEntityUpdate();

                    // Awaited network call; the UseLiveConnection setting is passed through
                    // unchanged.
                    var _EntityUpdateStatus = await SyncManager.Instance.SyncEntityUpdateAsync(_ServerEntityUpdate, AppSettings.Instance.UseLiveConnection);

                    // A status counts as accepted when it is marked processed or when it carries
                    // an entity code, so a returned code alone is enough even if IsProcessed is
                    // false.
                    if (_EntityUpdateStatus.IsProcessed || !string.IsNullOrEmpty(_EntityUpdateStatus.EntityCode))
                    {
                        _EntityCode = _EntityUpdateStatus.EntityCode;

                        using (Transaction _Transaction = _RealmInstance.BeginWrite())
                        {
                            // SaveEntity writes into _RealmInstance, so it must run inside this
                            // write transaction.
                            SyncManager.Instance.SaveEntity(_EntityUpdateStatus, _RealmInstance);

                            _Transaction.Commit();
                        }

                        // The saved record is read back through m_Realm, the presenter's own
                        // instance, and kept in m_SavedSelectable. Folder rows are excluded for
                        // every type except products, so a folder sharing the code is not picked.
                        if (m_TypeEntities == Entities.AssetType)
                        {
                            m_SavedSelectable = m_Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }
                        else if (m_TypeEntities == Entities.CostCentre)
                        {
                            m_SavedSelectable = m_Realm.All<CostCentres>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }
                        else if (m_TypeEntities == Entities.Location)
                        {
                            m_SavedSelectable = m_Realm.All<Locations>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }
                        else if (m_TypeEntities == Entities.People || m_EntityType == "Engineer" || m_EntityType == "Caller" || m_EntityType == "Owner")
                        {
                            m_SavedSelectable = m_Realm.All<People>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }
                        else if (m_TypeEntities == Entities.Product)
                        {
                            m_SavedSelectable = m_Realm.All<Products>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode);
                        }
                        else if (m_TypeEntities == Entities.ProblemType)
                        {
                            m_SavedSelectable = m_Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }
                        else if (m_TypeEntities == Entities.Supplier)
                        {
                            m_SavedSelectable = m_Realm.All<Suppliers>().FirstOrDefault(x => x.Code == _EntityUpdateStatus.EntityCode && x.IsFolder == false);
                        }

                        // A missing record is only logged; the snack bar, the returned code and
                        // the field refresh below still go ahead.
                        if (m_SavedSelectable == null)
                        {
                            Log.Error("EditPresenter - ActionSaveAsync is valid, is online, failed to load created item from Realm");
                        }

                        // For problem and work order actions the caller gets the action code
                        // rather than the parent's: the one sent in the request if it is set,
                        // otherwise the code the server returned. Other types keep the server's
                        // entity code assigned above.
                        _EntityCode = (EntityKind(HcGlobalTools.GetEntityTypeFromName(_EntityUpdateStatus.EntityType)) == Entities.ProblemAction
                                     || EntityKind(HcGlobalTools.GetEntityTypeFromName(_EntityUpdateStatus.EntityType)) == Entities.WorkOrderAction)
                                     ? string.IsNullOrEmpty(_ServerEntityUpdate.ActionCode)
                                     ? _EntityUpdateStatus.EntityCode
                                     : _ServerEntityUpdate.ActionCode
                                     : _EntityCode;

                        m_View.ShowSnackBar(Labeller.Get(MainMenuLabels.UpdateOK));
                    }
                    else
                    {
                        // A rejected send leaves the pending record in Realm and _EntityCode
                        // empty.
                        m_View.ShowSnackBar(Labeller.Get(MainMenuLabels.UpdateKO));
                    }
                }
                else // We are Off-Line.
                {
                    // Check and create/update our object.

                    if (m_TypeEntities == Entities.Asset)
                    {
                        // Assets, problems and work orders choose between create and update by
                        // OperationMode, and only a create also stores preset answers keyed by the
                        // phone stamp.
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            SyncManager.Instance.OfflineCreate<Asset, WorkGroupAsset>(_LocalUiEntityUpdate);

                            OffLineAssetPresetsUpdate(_NodeId);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<Asset>(_LocalUiEntityUpdate);
                        }
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.AssetType)
                    {
                        // Lookup types (asset types, cost centres, locations, people, problem
                        // types, products and suppliers) are created offline only when there is no
                        // entity code yet, and the new object becomes m_SavedSelectable. Editing
                        // an existing record of these types makes no local change here; only the
                        // pending record holds it.
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<AssetTypes, WorkGroupAssetType>(_LocalUiEntityUpdate);
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.CostCentre)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<CostCentres, WorkGroupCostCentre>(_LocalUiEntityUpdate);
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.Location)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<Locations, WorkGroupLocation>(_LocalUiEntityUpdate);
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.People)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<People, WorkGroupPerson>(_LocalUiEntityUpdate);
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.ProblemType)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<ProblemTypes, WorkGroupProblemType>(_LocalUiEntityUpdate);
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.Product)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<Products, WorkGroupProduct>(_LocalUiEntityUpdate);
                    }
                    else if (m_TypeEntities == Entities.Problem)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            SyncManager.Instance.OfflineCreate<Problem, WorkGroupProblem>(_LocalUiEntityUpdate);

                            OffLineProblemPresetsUpdate(_NodeId);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<Problem>(_LocalUiEntityUpdate);
                        }
                    }
                    else if (string.IsNullOrEmpty(_LocalUiEntityUpdate.EntityCode) && m_TypeEntities == Entities.Supplier)
                    {
                        m_SavedSelectable = SyncManager.Instance.OfflineCreate<Suppliers, WorkGroupSupplier>(_LocalUiEntityUpdate);
                    }
                    else if (m_TypeEntities == Entities.WorkOrder)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            SyncManager.Instance.OfflineCreate<WorkOrder, WorkGroupWorkOrder>(_LocalUiEntityUpdate);

                            OffLineWorkOrderPresetsUpdate(_NodeId);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<WorkOrder>(_LocalUiEntityUpdate);
                        }
                    }
                    else if (m_TypeEntities == Entities.ProblemAction)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            // The new action is attached to the problem found by the action's
                            // EntityCode, inside a write transaction because Actions is a managed
                            // Realm list.
                            var _ProblemAction = SyncManager.Instance.OfflineCreate<ProblemActions>(_LocalUiEntityUpdate);

                            if(_ProblemAction!=null)
                            {
                                var _Problem = _RealmInstance.Find<Problem>(_ProblemAction.EntityCode);                                
                                using (Transaction _Transaction = _RealmInstance.BeginWrite())
                                {
                                    _Problem.Actions.Add(_ProblemAction);

                                    _Transaction.Commit();
                                }
                            }
                        }
                        else
                        {                        
                            var _ProblemAction = SyncManager.Instance.OfflineUpdate<ProblemActions>(_LocalUiEntityUpdate);

                            if (_ProblemAction!=null)
                            {
                                var _Problem = _RealmInstance.Find<Problem>(_ProblemAction.EntityCode);

                                using (Transaction _Transaction = _RealmInstance.BeginWrite())
                                {
                                    // Removing the action before adding it again keeps it in the
                                    // list exactly once, whether or not it was already there.
                                    if (_Problem.Actions.Contains(_ProblemAction))
                                    {
                                        _Problem.Actions.Remove(_ProblemAction);
                                    }

                                    _Problem.Actions.Add(_ProblemAction);

                                    _Transaction.Commit();
                                }
                            }
                        }
                    }
                    else if (m_TypeEntities == Entities.WorkOrderAction)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            // Same parent attachment as for problem actions, but against the work
                            // order named by the action's EntityCode.
                            var _WorkOrderAction = SyncManager.Instance.OfflineCreate<WorkOrderActions>(_LocalUiEntityUpdate);

                            if (_WorkOrderAction!=null)
                            {
                                var _WorkOrder = _RealmInstance.Find<WorkOrder>(_WorkOrderAction.EntityCode);

                                using (Transaction _Transaction = _RealmInstance.BeginWrite())
                                {
                                    _WorkOrder.Actions.Add(_WorkOrderAction);

                                    _Transaction.Commit();
                                }
                            }
                        }
                        else
                        {                        
                            var _WorkOrderAction = SyncManager.Instance.OfflineUpdate<WorkOrderActions>(_LocalUiEntityUpdate);

                            if (_WorkOrderAction!=null)
                            {
                                var _WorkOrder = _RealmInstance.Find<WorkOrder>(_WorkOrderAction.EntityCode);

                                using (Transaction _Transaction = _RealmInstance.BeginWrite())
                                {
                                    if (_WorkOrder.Actions.Contains(_WorkOrderAction))
                                    {
                                        _WorkOrder.Actions.Remove(_WorkOrderAction);
                                    }

                                    _WorkOrder.Actions.Add(_WorkOrderAction);

                                    _Transaction.Commit();
                                }
                            }
                        }
                    }
                    else if (m_TypeEntities == Entities.Stock)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            SyncManager.Instance.OfflineCreate<Stock>(_LocalUiEntityUpdate);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<Stock>(_LocalUiEntityUpdate);
                        }
                    }
                    else if (m_TypeEntities == Entities.StockItem)
                    {
                        // A stock item is also created when _PellerelAction equals the lower-cased
                        // name of OperationMode.Create ("create"), so a create can be requested
                        // through the action string while the screen is in another mode.
                        if (OperationMode == Constants.OperationMode.Create || _PellerelAction == Constants.OperationMode.Create.ToString().ToLower())
                        {
                            SyncManager.Instance.OfflineCreate<StockItem>(_LocalUiEntityUpdate);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<StockItem>(_LocalUiEntityUpdate);
                        }
                    }

                    // Offline, actions return their own ActionCode, and other types return the
                    // code they were opened with.
                    _EntityCode = (EntityKind(HcGlobalTools.GetEntityTypeFromName(_LocalUiEntityUpdate.EntityType)) == Entities.ProblemAction
                                  || EntityKind(HcGlobalTools.GetEntityTypeFromName(_LocalUiEntityUpdate.EntityType)) == Entities.WorkOrderAction)
                                  ? _LocalUiEntityUpdate.ActionCode
                                  : _LocalUiEntityUpdate.EntityCode;

                    // A new record has no code yet, so the phone stamp is returned instead. For
                    // example, a create saved at tick count 637000000000000000 returns
                    // "637000000000000000", the same value the offline create step received as
                    // PhoneCode.
                    _EntityCode = string.IsNullOrEmpty(_EntityCode) ? _LocalUiEntityUpdate.PhoneCode : _EntityCode;
                }

                // Clear Items.

                _Items.Clear();

                // If there's a UnPin option, clear all the un-pinned fields.

                if (_PellerelAction == PelleRelAction.ACI.ToString())
                {
                    // Only for the ACI action are the unpinned fields cleared after saving.
                    ActionClearUnPinnedFields();
                }

                // If we are capturing an asset, don't backup and load problem info from DB, and just initialise fields again.

                if (!AppSettings.Instance.AssetCapture)
                {
                    // Action screens keep their parent's code. Other types switch the presenter to
                    // the saved code and rebuild its fields, so a create screen reopens on the
                    // saved record. After a rejected online send that code is empty, so the fields
                    // are rebuilt with an empty m_EntityCode.
                    if (m_TypeEntities != Entities.ProblemAction && m_TypeEntities != Entities.WorkOrderAction)
                    {
                        m_EntityCode = _EntityCode;

                        InitialiseFields();

                        m_View.ActionRefreshToolbar();
                    }
                }
                else if (AppSettings.Instance.AssetCapture && m_TypeEntities == Entities.Asset)
                {
                    // In asset capture mode an asset screen is refilled with default asset values
                    // instead of reloading the saved record. Other types in that mode skip both
                    // refresh steps here.
                    ActionPopulateDefaultAssetFields();
                }

                // Refresh View.
                m_View.NotifyDataSetChanged();
                // Both view refreshes run for any save with items, whether online or offline,
                // accepted or not.
                m_View.ActionRefreshTabsMenu();
            }

            // Return to base.

            return _EntityCode;
        }
    }
}
