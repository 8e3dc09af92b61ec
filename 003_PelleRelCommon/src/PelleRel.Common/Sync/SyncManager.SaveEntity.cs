/*
 * SaveEntity takes a server update status that carries a JSON copy of an edited entity, and
 * replaces the local Realm copy with it. It maps the reply's type name to an Entities value. It
 * then deletes the stored record keyed by PhoneCode, plus its work-group link and, for some kinds,
 * its preset answers and action record. Last, it deserializes the JSON into the matching Mini
 * model and hands it to that kind's Save method. The caller supplies the Realm, and Realm removals
 * need an open write transaction, so this must run inside one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelleRel.Common.Diagnostics;
using Newtonsoft.Json;
using Realms;
using PelleRel.Common.LocalModel;
using GalmeVio;
using GalmeVio.UI.Mobile;
using static GalmeVio.G;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {

        /// <summary>
        /// Nothing is returned. When UpdatedEntity is null, empty or exactly "{}", the method only
        /// logs and leaves the Realm unchanged; an Entities value matched by no branch below is
        /// also skipped after the log.
        /// </summary>
        public void SaveEntity(UiEntityUpdateStatus _Response, Realm _Realm)
        {

            Log.Debug($"SyncManager SaveEntity {_Response.EntityType} ");

            // Only the exact text "{}" counts as an empty object, so "{ }" with a space passes
            // this check and reaches deserialization.
            if(!string.IsNullOrEmpty(_Response.UpdatedEntity))
                if (!_Response.UpdatedEntity.Equals("{}"))
                {
                    // The name is resolved to a type and then to an Entities value, and that value
                    // alone picks the branch below.
                    Entities _Enum = Presentation.EditPresenter.EntityKind(HcGlobalTools.GetEntityTypeFromName(_Response.EntityType));

                    if (_Enum == Entities.Asset)
                    {

                        // Asset is looked up by primary key with Find, which gives null when no
                        // object has that key. Most other kinds instead query Code with
                        // FirstOrDefault.
                        var _StoredEntity = _Realm.Find<Asset>(_Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        // Only the first link with this code is removed; if several WorkGroupAsset
                        // rows share it, the rest stay.
                        var _WorkGroupLink = _Realm.All<WorkGroupAsset>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // Matches are copied into a list first, so the loop removes objects
                        // without enumerating the live query it is shrinking.
                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _Answer in _fields)
                        {
                            _Realm.Remove(_Answer);
                        }


                        // Deserialization happens after the removals. If the JSON does not fit
                        // UiAssetMini, the exception reaches the caller, and the caller's
                        // transaction decides whether those removals are kept.
                        var _Result = JsonConvert.DeserializeObject<UiAssetMini>(_Response.UpdatedEntity);

                        // The fresh asset is written into the same Realm only after the old
                        // record, link and answers are gone.
                        SaveAsset(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.AssetType)
                    {
                        // Asset types are matched on Code rather than fetched by primary key.
                        var _StoredEntity = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupAssetType>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);


                        // The same JSON text is read as the asset-type Mini model; the branch
                        // chosen above decides which model type is used.
                        var _Result = JsonConvert.DeserializeObject<UiAssetTypeMini>(_Response.UpdatedEntity);

                        SaveAssetType(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.CostCentre)
                    {
                        var _StoredEntity = _Realm.All<CostCentres>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        // Each kind has its own work-group link table, and every link table is
                        // matched on Code against the same PhoneCode.
                        var _WorkGroupLink = _Realm.All<WorkGroupCostCentre>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        var _Result = JsonConvert.DeserializeObject<UiCostCentreMini>(_Response.UpdatedEntity);

                        SaveCostCentres(_Result,  _Realm);

                    }
                    else if (_Enum == Entities.Location)
                    {
                        var _StoredEntity = _Realm.All<Locations>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupLocation>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // Locations follow the pattern of cost centres: remove the record and
                        // link, then save from the Mini model.
                        var _Result = JsonConvert.DeserializeObject<UiLocationMini>(_Response.UpdatedEntity);

                        SaveLocation(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.People)
                    {

                        var _StoredEntity = _Realm.All<People>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupPerson>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // People use the same two removals; no preset answers are cleared for this
                        // kind.
                        var _Result = JsonConvert.DeserializeObject<UiPeopleMini>(_Response.UpdatedEntity);

                        SavePerson(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.Product)
                    {
                        var _StoredEntity = _Realm.All<Products>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        // The product's work-group link is cleared before the new product is
                        // saved.
                        var _WorkGroupLink = _Realm.All<WorkGroupProduct>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);
                        
                        var _Result = JsonConvert.DeserializeObject<UiProductsMini>(_Response.UpdatedEntity);

                        SaveProduct(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.Problem || _Enum == Entities.ProblemAction)
                    {
                        // Problem and ProblemAction share this branch, so an update reported for
                        // either kind rebuilds the whole problem from a UiProblemMini.
                        var _StoredEntity = _Realm.Find<Problem>(_Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupProblem>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _Answer in _fields)
                        {
                            _Realm.Remove(_Answer);
                        }

                        // The ProblemActions record is found with the same PhoneCode key as the
                        // problem, so both records share one code.
                        var _StoredActions = _Realm.Find<ProblemActions>(_Response.PhoneCode);

                        if (_StoredActions != null)
                            _Realm.Remove(_StoredActions);

                        // The problem is saved only after its link, preset answers and actions
                        // have been removed.
                        var _Result = JsonConvert.DeserializeObject<UiProblemMini>(_Response.UpdatedEntity);
                        
                        SaveProblem(_Result, _Realm);
                    }
                    else if (_Enum == Entities.ProblemType)
                    {
                        var _StoredEntity = _Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupProblemType>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // Problem types are read as UIFolderLeaf instead of a Mini model.
                        var _Result = JsonConvert.DeserializeObject<UIFolderLeaf>(_Response.UpdatedEntity);

                        SaveProblemTypes(_Result, _Realm);
                    }
                    else if (_Enum == Entities.Supplier)
                    {
                        var _StoredEntity = _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupSupplier>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // Suppliers clear the record and its work-group link, as products do.
                        var _Result = JsonConvert.DeserializeObject<UiSupplierMini>(_Response.UpdatedEntity);

                        SaveSupplier(_Result, _Realm);

                    }
                    else if (_Enum == Entities.WorkOrder || _Enum == Entities.WorkOrderAction)
                    {
                        // WorkOrder and WorkOrderAction share this branch, as the problem kinds do
                        // above, and clear four kinds of stored data before saving.
                        var _StoredEntity = _Realm.Find<WorkOrder>(_Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _WorkGroupLink = _Realm.All<WorkGroupWorkOrder>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_WorkGroupLink != null)
                            _Realm.Remove(_WorkGroupLink);

                        // Preset answers are tied to the work order through EntityCode rather than
                        // a link table.
                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _Answer in _fields)
                        {
                            _Realm.Remove(_Answer);
                        }

                        // Work-order actions share the order's PhoneCode as their key.
                        var _StoredActions = _Realm.Find<WorkOrderActions>(_Response.PhoneCode);

                        if (_StoredActions != null)
                            _Realm.Remove(_StoredActions);

                        var _Result = JsonConvert.DeserializeObject<UiWorkOrderMini>(_Response.UpdatedEntity);

                        
                        SaveWorkOrder(_Result, _Realm);

                    }
                    else if (_Enum == Entities.Stock)
                    {
                        // Stock has no work-group link or preset answers here; only the stored
                        // record is removed before saving.
                        var _StoredEntity = _Realm.Find<Stock>(_Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _Result = JsonConvert.DeserializeObject<UiStockMini>(_Response.UpdatedEntity);

                        SaveStock(_Result,  _Realm);

                    }
                    else if (_Enum == Entities.StockItem)
                    {
                        // Stock items are also keyed by PhoneCode, and only the item itself is
                        // replaced.
                        var _StoredEntity = _Realm.Find<StockItem>(_Response.PhoneCode);

                        if (_StoredEntity != null)
                            _Realm.Remove(_StoredEntity);

                        var _Result = JsonConvert.DeserializeObject<UiStockItemMini>(_Response.UpdatedEntity);

                        // This is the last branch; when no branch matches, nothing is removed or
                        // saved.
                        SaveStockItem(_Result, _Realm);

                    }

                }
        }

    }
}
