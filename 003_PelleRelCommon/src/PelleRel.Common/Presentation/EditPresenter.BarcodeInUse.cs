/*
 * Checks whether a barcode is already used by a record of the current entity type and returns a
 * BarcodeState for it. When online it asks the server through the SyncManager fetch call for that
 * entity type and reads the description from the returned mini record. When offline it searches
 * the local Realm database: first the entity's own table, then the shared HcBarcodeItem table as a
 * fallback. For cost centres, locations, people and products, the shown lookups only count a
 * record that is linked to the work group in ApplicationState.WorkGroupCode. In both modes a
 * non-empty message clears the edited field, sets its error text and refreshes the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using GalmeVio;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Views;
using Newtonsoft.Json;
using ZXing;
using Realms;


namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        /// <summary>
        /// Returns InUseAndInsideDomain, InUseButOutsideDomain or Unknown, and may set an error on
        /// _Field as a side effect. _Entity overrides m_EntityType when not null, and _Code is only
        /// passed to the online fetch calls. With _IsCreateCheck false, a match inside the domain
        /// is reported through the return value alone and does not touch the field.
        /// </summary>
        private async Task<Utils.Constants.BarcodeState> ActionVerifyBarcodeInUse(string _Barcode, BasePresentationField _Field, bool _IsCreateCheck = true, string _Entity = null, string _Code = "")
        {
            Log.Debug("EditPresenter ActionVerifyBarcodeInUse _Barcode: " + _Barcode);
            // Unknown is kept when the barcode is free, when the response is null, and when the
            // server reports an error that does not say the record is outside the domain.
            var barcodeState = Common.Utils.Constants.BarcodeState.Unknown;
            var errorbarcodeinusecheck = LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(MainMenuLabels.ErrorBarcodeInUseCheck);
            var warningBarcodeInUse = LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(MainMenuLabels.WarningBarcodeInUse);
            var popMessage = "";

            // Only null falls back to m_EntityType; an empty _Entity string is used as given.
            var entityCode = _Entity ?? m_EntityType;
            var entityType = EntityKind(HcGlobalTools.GetEntityTypeFromName(entityCode));

            if (ApplicationState.IsOnline)
            {
                McResponse response = null;
                // The progress dialog stays up across whichever fetch runs and is dismissed after
                // the switch, for every entity type.
                m_View.NotifyShowProgressDialog();
                // An entity type with no case here leaves response null, so the check ends in the
                // errorbarcodeinusecheck message below rather than passing silently.
                switch (entityType)
                {
                    case Entities.Asset:
                        response = await SyncManager.Instance.FetchMiniAssetUnsecure(_Code, _Barcode);
                        break;
                    case Entities.CostCentre:
                        response = await SyncManager.Instance.FetchMiniCostCentreUnsecure(_Code, _Barcode);
                        break;
                    case Entities.Location:
                        response = await SyncManager.Instance.FetchMiniLocationUnsecure(_Code, _Barcode);
                        break;
                    case Entities.People:
                        response = await SyncManager.Instance.FetchMiniPersonUnsecure(_Code, _Barcode);
                        break;
                    case Entities.Product:
                        response = await SyncManager.Instance.FetchMiniProductUnsecure(_Code, _Barcode);
                        break;
                    case Entities.Supplier:
                        response = await SyncManager.Instance.FetchMiniSupplierUnsecure(_Code, _Barcode);
                        break;
                    case Entities.Stock:
                        response = await SyncManager.Instance.FetchMiniStockUnsecure(_Code, _Barcode);
                        break;
                }

                m_View.NotifyDismissProgressDialog();


                if (response != null)
                {
                    // Only a successful response for a record inside the user's domain counts as
                    // an in-domain match; every other response goes to the else branch.
                    if (response.Success && response.IsInUserDomain == IsRecordInUserDomain.Yes)
                    {
                        Log.Debug("EditPresenter " + response.ErrorCode + " " + warningBarcodeInUse);
                        var description = "";
                        // The server value is JSON text for the entity's mini type and is
                        // deserialized below only to read its Description.
                        var valueString = response.Value.ToString();

                        // If the value is empty, barcodeState stays Unknown even though the server
                        // succeeded. With _IsCreateCheck true, popMessage still becomes the
                        // warning plus a trailing space, so the field is still cleared.
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                            switch (entityType)
                            {
                                case Entities.Asset:
                                    var resultasset = Newtonsoft.Json.JsonConvert.DeserializeObject<UiAssetMini>(valueString);
                                    description = resultasset.Description;
                                    break;
                                case Entities.CostCentre:
                                    var resultCostCentre = Newtonsoft.Json.JsonConvert.DeserializeObject<UiCostCentreMini>(valueString);
                                    description = resultCostCentre.Description;
                                    break;
                                case Entities.Location:
                                    var resultLocation = Newtonsoft.Json.JsonConvert.DeserializeObject<UiLocationMini>(valueString);
                                    description = resultLocation.Description;
                                    break;
                                case Entities.People:
                                    var resultPerson = Newtonsoft.Json.JsonConvert.DeserializeObject<UiPeopleMini>(valueString);
                                    description = resultPerson.Description;
                                    break;
                                case Entities.Product:
                                    var resultProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<UiProductsMini>(valueString);
                                    description = resultProduct.Description;
                                    break;
                                case Entities.Supplier:
                                    var resultSupplier = Newtonsoft.Json.JsonConvert.DeserializeObject<UiSupplierMini>(valueString);
                                    description = resultSupplier.Description;
                                    break;
                                case Entities.Stock:
                                    var resultStock = Newtonsoft.Json.JsonConvert.DeserializeObject<UiStockMini>(valueString);
                                    description = resultStock.Description;
                                    break;
                            }
                        }


                        // Editing an existing record passes false, so finding its own barcode is
                        // not shown as an error.
                        if (_IsCreateCheck)
                        {
                            popMessage = warningBarcodeInUse + " " + description;
                        }
                    }
                    else
                    {
                        Log.Debug("EditPresenter " + response.ErrorCode + " Error: " + response.Error + " IsInUserDomain: " + response.IsInUserDomain);
                        // The pair ErrorCode -1 with NotFound is the only way the barcode counts
                        // as free: no message is set and Unknown is returned. Any other
                        // combination produces a message.
                        if (response.ErrorCode != -1 || response.IsInUserDomain != IsRecordInUserDomain.NotFound)
                        {
                            // An out-of-domain record shows the server's Error text. If that text
                            // is empty, popMessage stays empty and the field is left alone even
                            // though the state is InUseButOutsideDomain.
                            if (response.IsInUserDomain == IsRecordInUserDomain.No)
                            {
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                                popMessage = response.Error;
                            }
                            else if (!string.IsNullOrEmpty(response.Error))
                            {
                                popMessage = response.Error;
                            }
                            else
                            {
                                popMessage = warningBarcodeInUse;
                            }
                        }
                    }
                }
                else
                {
                    // A null response means either the fetch returned nothing or the entity type
                    // had no case in the switch above.
                    Log.Debug("EditPresenter " + errorbarcodeinusecheck);
                    popMessage = errorbarcodeinusecheck;
                }
            }
            else
            {

                // Offline, each case tries the entity-specific lookup first. A miss there, which
                // includes a record outside the current work group for the shown helpers, falls
                // back to the shared barcode list. Entity types with no case return Unknown with
                // no message.
                switch (entityType)
                {
                    case Entities.Asset:
                        var abarcode = FindAssetByBarcode(_Barcode);
                        if (abarcode != null)
                        {
                            // As in the online path, the in-domain warning is only shown for a
                            // create check.
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + abarcode.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            // The fallback message is set whatever _IsCreateCheck is, and it names
                            // the item's Code because HcBarcodeItem is read here without a
                            // Description.
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }
                        break;
                    case Entities.CostCentre:
                        // FetchCostCentresByBarcode returns null both when no cost centre has the
                        // barcode and when one has it but is not linked to the current work group.
                        // Both cases reach the list lookup below.
                        var cbarcode = FetchCostCentresByBarcode(_Barcode);
                        if (cbarcode != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + cbarcode.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }

                        break;
                    case Entities.Location:
                        // Same two-step pattern as cost centres. A location that exists but is
                        // outside the work group is only reported if the barcode list also holds
                        // it.
                        var lbarcode = FetchLocationByBarcode(_Barcode);
                        if (lbarcode != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + lbarcode.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }

                        break;
                    case Entities.People:
                        // People follow the same rule: a work-group match gives
                        // InUseAndInsideDomain, and a list-only match gives InUseButOutsideDomain
                        // with the item's Code in the message.
                        var pbarcode = FetchPersonByBarcode(_Barcode);
                        if (pbarcode != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + pbarcode.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }
                        break;
                    case Entities.Product:
                        // Product lookups follow the same in-group-then-list order as the other
                        // cases.
                        var pbarcodetp = FetchProductByBarcode(_Barcode);
                        if (pbarcodetp != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + pbarcodetp.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }

                        break;
                    case Entities.Supplier:
                        // FetchSuppliersByBarcode is expected to return null when there is no
                        // usable match, so the list lookup can run.
                        var sbarcodetp = FetchSuppliersByBarcode(_Barcode);
                        if (sbarcodetp != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + sbarcodetp.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }
                        break;
                    case Entities.Stock:
                        // Stock uses the same pattern, with the stock record's Description in the
                        // in-domain warning.
                        var stkbarcodetp = FetchStockByBarcode(_Barcode);
                        if (stkbarcodetp != null)
                        {
                            if (_IsCreateCheck)
                            {
                                popMessage = warningBarcodeInUse + " " + stkbarcodetp.Description;
                            }

                            barcodeState = Common.Utils.Constants.BarcodeState.InUseAndInsideDomain;
                        }
                        else
                        {
                            var barcode = FindEntityByBarcodeListLookup(entityType, _Barcode);
                            if (barcode != null)
                            {
                                popMessage = warningBarcodeInUse + " " + barcode.Code;
                                barcodeState = Common.Utils.Constants.BarcodeState.InUseButOutsideDomain;
                            }

                        }
                        break;
                }
            }

            // The state is returned whether or not a message was set. The field is only cleared
            // and flagged when there is text to show, and NotifyDataSetChanged makes the view
            // redraw the field with its new error.
            if (!string.IsNullOrEmpty(popMessage))
            {
                _Field.ClearValue(true);
                _Field.ErrorMessage = popMessage;
                m_View.NotifyDataSetChanged();
            }

            return barcodeState;
        }

        /// <summary>
        /// Searches the shared HcBarcodeItem table, which holds barcodes by type. It returns null
        /// straight away for entity types that HcGlobalTools says carry no barcode.
        /// </summary>
        private HcBarcodeItem FindEntityByBarcodeListLookup(Entities _EntityType, string _Barcode)
        {
            Log.Debug($"{nameof(EditPresenter)} {nameof(FindEntityByBarcodeListLookup)} _EntityType {_EntityType} _Barcode: {_Barcode}");
            HcBarcodeItem item = null;
            var hasbarcode = HcGlobalTools.EntityHasBarcode(_EntityType);

            if (!hasbarcode)
            {
                return item;
            }

            // HcType is stored as the mapping from EnumHelper.GetEntityDataMapping, so the entity
            // enum must be converted before it can be compared.
            var twoLetterCode = EnumHelper.GetEntityDataMapping(_EntityType);
            // The comparison mode comes from AppSettings.BarcodeStringComparison, so case handling
            // matches the other barcode lookups. If several items match, the first one Realm
            // yields is returned.
            item = m_Realm.All<HcBarcodeItem>().FirstOrDefault(q => q.Data.Equals(_Barcode, AppSettings.BarcodeStringComparison) && q.HcType == twoLetterCode);

            return item;
        }

        /// <summary>
        /// Works in two steps: it finds any cost centre with the barcode, then checks whether the
        /// current work group links to that cost centre's Code. It returns the cost centre reached
        /// through the work-group link, or null when the link is absent.
        /// </summary>
        private CostCentres FetchCostCentresByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchCostCentresByBarcode _Barcode: {_Barcode}");
            var entity = m_Realm.All<CostCentres>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
            if (entity == null)
            {
                return null;
            }

            // The work group is looked up by primary key using ApplicationState.WorkGroupCode, so
            // the result depends on which work group is currently selected.
            var wg = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            var result = wg.WorkGroupCostCentres.FirstOrDefault(q => q.Code == entity.Code);

            // When the work group has no entry with the matching Code, the null-conditional
            // returns null, which the caller treats as "not in this work group".
            return result?.CostCentres;
        }

        /// <summary>
        /// Same two-step lookup as cost centres, using the work group's WorkGroupLocations list to
        /// decide whether the location counts.
        /// </summary>
        private Locations FetchLocationByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchLocationByBarcode _Barcode: {_Barcode}");
            var entity = m_Realm.All<Locations>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
            if (entity == null)
            {
                return null;
            }

            var wg = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            // Matching is by Code, not by barcode, so the link entry only needs to refer to the
            // record that was found.
            var result = wg.WorkGroupLocations.FirstOrDefault(q => q.Code == entity.Code);

            return result?.Locations;
        }

        /// <summary>
        /// Same two-step lookup, checked against WorkGroupPeople. A person with the barcode but not
        /// in the current work group yields null.
        /// </summary>
        private People FetchPersonByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchPersonByBarcode _Barcode: {_Barcode}");
            var entity = m_Realm.All<People>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
            if (entity == null)
            {
                return null;
            }

            var wg = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            var result = wg.WorkGroupPeople.FirstOrDefault(q => q.Code == entity.Code);

            return result?.People;
        }

        /// <summary>
        /// Same two-step lookup for products, checked against WorkGroupProducts. The linked
        /// Products object is returned when the current work group holds the product's Code.
        /// </summary>
        private Products FetchProductByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchProductByBarcode _Barcode: {_Barcode}");
            var entity = m_Realm.All<Products>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
            if (entity == null)
            {
                return null;
            }

            var wg = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            var result = wg.WorkGroupProducts.FirstOrDefault(q => q.Code == entity.Code);

            return result?.Products;
        }

    }
}
