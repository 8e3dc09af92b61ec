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

        public void SaveEntity(UiEntityUpdateStatus _Response, Realm _Realm)
        {

            Log.Debug($"SyncManager SaveEntity {_Response.EntityType} ");

            if(!string.IsNullOrEmpty(_Response.UpdatedEntity))
                if (!_Response.UpdatedEntity.Equals("{}"))
                {
                    Entities _Enum = Presentation.EditPresenter.EntityKind(HcGlobalTools.GetEntityTypeFromName(_Response.EntityType));

                    if (_Enum == Entities.Asset)
                    {

                        var _Rm = _Realm.Find<Asset>(_Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupAsset>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _fl in _fields)
                        {
                            _Realm.Remove(_fl);
                        }


                        var _Result = JsonConvert.DeserializeObject<UiAssetMini>(_Response.UpdatedEntity);

                        SaveAsset(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.AssetType)
                    {
                        var _Rm = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupAssetType>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);


                        var _Result = JsonConvert.DeserializeObject<UiAssetTypeMini>(_Response.UpdatedEntity);

                        SaveAssetType(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.CostCentre)
                    {
                        var _Rm = _Realm.All<CostCentres>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupCostCentre>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Result = JsonConvert.DeserializeObject<UiCostCentreMini>(_Response.UpdatedEntity);

                        SaveCostCentres(_Result,  _Realm);

                    }
                    else if (_Enum == Entities.Location)
                    {
                        var _Rm = _Realm.All<Locations>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupLocation>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Result = JsonConvert.DeserializeObject<UiLocationMini>(_Response.UpdatedEntity);

                        SaveLocation(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.People)
                    {

                        var _Rm = _Realm.All<People>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupPerson>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Result = JsonConvert.DeserializeObject<UiPeopleMini>(_Response.UpdatedEntity);

                        SavePerson(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.Product)
                    {
                        var _Rm = _Realm.All<Products>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupProduct>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);
                        
                        var _Result = JsonConvert.DeserializeObject<UiProductsMini>(_Response.UpdatedEntity);

                        SaveProduct(_Result,  _Realm);
                    }
                    else if (_Enum == Entities.Problem || _Enum == Entities.ProblemAction)
                    {
                        var _Prm = _Realm.Find<Problem>(_Response.PhoneCode);

                        if (_Prm != null)
                            _Realm.Remove(_Prm);

                        var _Wrm = _Realm.All<WorkGroupProblem>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _fl in _fields)
                        {
                            _Realm.Remove(_fl);
                        }

                        var _Pactions = _Realm.Find<ProblemActions>(_Response.PhoneCode);

                        if (_Pactions != null)
                            _Realm.Remove(_Pactions);

                        var _Result = JsonConvert.DeserializeObject<UiProblemMini>(_Response.UpdatedEntity);
                        
                        SaveProblem(_Result, _Realm);
                    }
                    else if (_Enum == Entities.ProblemType)
                    {
                        var _Rm = _Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupProblemType>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Result = JsonConvert.DeserializeObject<UIFolderLeaf>(_Response.UpdatedEntity);

                        SaveProblemTypes(_Result, _Realm);
                    }
                    else if (_Enum == Entities.Supplier)
                    {
                        var _Rm = _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == _Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Wrm = _Realm.All<WorkGroupSupplier>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Result = JsonConvert.DeserializeObject<UiSupplierMini>(_Response.UpdatedEntity);

                        SaveSupplier(_Result, _Realm);

                    }
                    else if (_Enum == Entities.WorkOrder || _Enum == Entities.WorkOrderAction)
                    {
                        var _Wrm = _Realm.Find<WorkOrder>(_Response.PhoneCode);

                        if (_Wrm != null)
                            _Realm.Remove(_Wrm);

                        var _Wm = _Realm.All<WorkGroupWorkOrder>().FirstOrDefault(w => w.Code == _Response.PhoneCode);

                        if (_Wm != null)
                            _Realm.Remove(_Wm);

                        var _fields = _Realm.All<PresetAnswer>().Where(q => q.EntityCode == _Response.PhoneCode).ToList();

                        foreach (PresetAnswer _fl in _fields)
                        {
                            _Realm.Remove(_fl);
                        }

                        var _Wactions = _Realm.Find<WorkOrderActions>(_Response.PhoneCode);

                        if (_Wactions != null)
                            _Realm.Remove(_Wactions);

                        var _Result = JsonConvert.DeserializeObject<UiWorkOrderMini>(_Response.UpdatedEntity);

                        
                        SaveWorkOrder(_Result, _Realm);

                    }
                    else if (_Enum == Entities.Stock)
                    {
                        var _Rm = _Realm.Find<Stock>(_Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Result = JsonConvert.DeserializeObject<UiStockMini>(_Response.UpdatedEntity);

                        SaveStock(_Result,  _Realm);

                    }
                    else if (_Enum == Entities.StockItem)
                    {
                        var _Rm = _Realm.Find<StockItem>(_Response.PhoneCode);

                        if (_Rm != null)
                            _Realm.Remove(_Rm);

                        var _Result = JsonConvert.DeserializeObject<UiStockItemMini>(_Response.UpdatedEntity);

                        SaveStockItem(_Result, _Realm);

                    }

                }
        }

    }
}
