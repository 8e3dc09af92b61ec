/*
 * Handles a value change raised by a presentation field on the edit screen, and does nothing until
 * m_IsInitialised is set. The field's value becomes one stored string according to its value kind
 * or FieldType. Some field ids then trigger extra steps: barcode checks for AssetCode, rebuilding
 * the StockAreaCode field when StockAreaType changes, and setting Quantity precision when
 * StockTypeCode changes. The string goes into m_UpdatedBarcode for Barcode outside Create mode and
 * through AddToUpdatedItems otherwise. Last, the presenter finds which presentation set holds the
 * field and tells the view to redraw that row.
 */
using System;
using System.Linq;
using System.Globalization;

using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.Model;
using BRARENEX.MobileBase.PresentationFields;

using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using PelleRel.Common.Sync;
using PelleRel.Common.Settings;
using GalmeVio;
using static GalmeVio.G;
using System.IO;
using PelleRel.Common.Diagnostics;
using static PelleRel.Common.Utils.Constants;
using Microsoft.AppCenter.Analytics;
using System.Linq.Expressions;
using Realms;

namespace PelleRel.Common.Presentation
{
	public partial class EditPresenter
	{

    
	
        /// <summary>
        /// Because the handler is async void, the field raising the event does not wait for it, so
        /// the code after an await, including the final row refresh, may run after the event has
        /// returned.
        /// </summary>
        private async void Field_ValueChanged(Object _Sender, EventArgs _EventArgs)
        {
            Log.Debug("EditPresenter Field_ValueChanged  ");
            if (m_IsInitialised)
            {
                // The cast assumes every subscribed sender is a BasePresentationField; any other
                // sender throws InvalidCastException here.
                var updatedField = (BasePresentationField)_Sender;
                var fieldId      = updatedField.FieldId;
                // A field with no id skips value handling and storage, but still gets the UI
                // refresh at the end.
                if (!string.IsNullOrEmpty(fieldId))
                {
                    var value = string.Empty;

                    if (updatedField.Value is ISelectableEntity selectableEntity)
                    {

                        // Preset fields, including any id containing GlobalPreset, store the
                        // entity's display name; all other selectable fields store its code.
                        if (fieldId.Contains("Preset") || fieldId.Contains("GlobalPreset"))
                            value = selectableEntity.DisplayName;
                        else
                            value = selectableEntity.Code;
                    }

                    else if (updatedField.Value is IListableEntity)
                    {
                        var listableEntity = updatedField.Value as IListableEntity;
                        // Listable entities follow the same rule: the display name for ids
                        // containing Preset, the code otherwise.
                        value              = fieldId.Contains("Preset") ? listableEntity.DisplayName : listableEntity.Code;
                    }
                        else if (updatedField.FieldType.Equals("FieldType_Date"))
                    {
                        // The date is stored as year, month and day joined by hyphens. The quoted
                        // hyphens stay literal whatever the culture's date separator; a null value
                        // leaves the string empty.
                        if (updatedField.Value != null) value = ((DateTime)updatedField.Value).ToString("yyyy'-'MM'-'dd");
                    }
                    else if (updatedField.FieldType.Equals("FieldType_Time"))
                    {
                        // HH gives a 24-hour clock. The colons are unquoted, so they follow the
                        // current culture's time separator.
                        if (updatedField.Value != null) value = ((DateTime)updatedField.Value).ToString("HH:mm:ss");
                    }
                    else if (updatedField.FieldType == "FieldType_Currency")
                    {
                        var withDollar = updatedField.DisplayValue;
                        // The display text is parsed with currency rules and the current culture,
                        // and stored in invariant form. For example, "$1,234.50" under an en-US
                        // culture becomes 1234.5 and is stored as "1234.5". If parsing fails, the
                        // out value is 0 and "0" is stored.
                        var number = double.TryParse(withDollar, NumberStyles.Currency, null, out var numberUnformated);
                        value = numberUnformated.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (updatedField.FieldType == "FieldType_Rfid")
                    {
                        value = updatedField.Value?.ToString();
                        if (value != null)
                        {
                            // The flag is true when the shown text differs from the raw value. It
                            // is recorded as its own updated item next to the Rfid value.
                            var isRfidAscii = !updatedField.DisplayValue.Equals(value);
                            AddToUpdatedItems("IsRFIDAscii", isRfidAscii.ToString());
                        }
                    }
                    else
                    {
                        value = updatedField.DisplayValue;
                        // A display value equal to c_None, in any letter case, is stored as an
                        // empty string.
                        if (value.Equals(c_None, StringComparison.OrdinalIgnoreCase))
                        {
                            value = string.Empty;
                        }
                    }

                    if (!string.IsNullOrEmpty(value))
                    {
                        // Only a non-empty value clears the validation message; an empty value
                        // leaves any existing error in place.
                        updatedField.ErrorMessage = string.Empty;
                    }

                    if (IsEntityBarcodeChange(updatedField.FieldId, value))
                    {
                        // This call is not awaited, so the method goes on without its result; the
                        // barcode is checked in upper case.
                        ActionVerifyBarcodeInUse(value.ToUpper(), updatedField);
                    }

                    if (updatedField.FieldId.Equals("AssetCode") && !string.IsNullOrEmpty(value))
                    {
                        // For AssetCode the check is awaited and limited to the Asset entity type,
                        // and the returned state picks the branch below.
                        switch (await ActionVerifyBarcodeInUse(value.ToUpper(), updatedField, false, Entities.Asset.ToString()))
                        {
                            case BarcodeState.Unknown:
                                // An unknown barcode asks the user. Yes hands the upper-cased code
                                // to the view to create an asset; No clears value, so an empty
                                // AssetCode is stored.
                                if (await m_View.NotifyShowDialogAsync("Create New",
                                                                               "Could not find asset. Would you like to create one?",
                                                                               "Yes", "No"))
                                    m_View.NotifyCreateNewAsset(value.ToUpper());
                                else
                                    value = string.Empty;
                                break;

                            case BarcodeState.InUseAndInsideDomain:
                                // The value is first tried as the asset's primary key. If that
                                // finds nothing, assets are searched by barcode using the
                                // configured comparison. When one matches, its code replaces the
                                // scanned barcode as the stored value and its description is
                                // shown.
                                var myAsset = m_Realm.Find<Asset>(value);
                                if (myAsset == null)
                                {
                                    var thisAsset = m_Realm.All<Asset>().FirstOrDefault(q => q.Barcode.Equals(value, AppSettings.BarcodeStringComparison));
                                    if (thisAsset != null)
                                    {
                                        value = thisAsset.Code;
                                        updatedField.DisplayValue = thisAsset.Description;

                                        if (updatedField.FieldId.Equals("AssetCode"))
                                            ActionPopulateAsset(thisAsset.Code, thisAsset.Description, thisAsset.ConditionCode, thisAsset.LocationCode);
                                    }
                                }
                                break;

                            case BarcodeState.InUseButOutsideDomain:
                            // Outside the domain, or in any other state, the value is kept as
                            // entered.
                            default:
                                break;

                        }
                    }
                    else if (updatedField.FieldId.Equals("AssetCode") && string.IsNullOrEmpty(value))
                    {
                        // An empty AssetCode puts back the previous display text rather than
                        // showing a blank.
                        updatedField.DisplayValue = updatedField.PreviousDisplayValue;
                    }
                    else if (updatedField.FieldId.Equals("StockAreaType") && !string.IsNullOrEmpty(value))
                    {
                        // A StockAreaCode field must already be in DetailSet. If it is not, Find
                        // returns null, IndexOf gives -1 and RemoveAt throws.
                        var stockAreaCodeField = DetailSet.PresentationFields.Find(q => q.FieldId == "StockAreaCode") as BasePresentationField;
                        var index              = DetailSet.PresentationFields.IndexOf(stockAreaCodeField);
                        // The StockAreaType field itself is cleared, but the value captured above
                        // still drives the rebuild.
                        updatedField.ClearValue(true);
                        DetailSet.PresentationFields.RemoveAt(index);
                        // The field's value decides the StockAreaCode field's kind. Any value
                        // other than these four leaves the removed instance in the variable, so it
                        // is reinserted and subscribed to the handlers again.
                        switch (value)
                        {
                            case "Location":
                                var locationsField = new SelectableEntityPresentationField<Locations>(PelleRel.Common.LocalModel.Configuration.GetRealmConfiguration())
                                {
                                    FieldType  = "FieldType_SelectableEntity",
                                    Label      = "Location",
                                    EntityType = Entities.Location.ToString()
                                };
                                locationsField.GetCustomSuggestItems += (_Value, _Field) =>
                                {
                                    // Suggestions for the typed text come from SyncManager's
                                    // filtered list of Location entities.
                                    var result = SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Location);
                                    return result;
                                };
                                locationsField.PickerSelected += PickerSelected;
                                stockAreaCodeField = locationsField;
                                break;

                            case "People":
                                var peopleField = new SelectableEntityPresentationField<People>(PelleRel.Common.LocalModel.Configuration.GetRealmConfiguration())
                                {
                                    FieldType  = "FieldType_SelectableEntity",
                                    Label      = "Person",
                                    EntityType = Entities.Person.ToString()
                                };
                                peopleField.GetCustomSuggestItems += (_Value, _Field) =>
                                {
                                    var result = SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.Person);
                                    return result;
                                };
                                peopleField.PickerSelected += PickerSelected;
                                stockAreaCodeField = peopleField;
                                break;

                            case "CostCentre":
                                var costCentresField = new SelectableEntityPresentationField<CostCentres>(PelleRel.Common.LocalModel.Configuration.GetRealmConfiguration())
                                {
                                    FieldType  = "FieldType_SelectableEntity",
                                    Label      = "Cost Centre",
                                    EntityType = Entities.CostCentre.ToString()
                                };
                                costCentresField.PickerSelected += PickerSelected;
                                costCentresField.GetCustomSuggestItems += (_Value, _Field) =>
                                {
                                    var result = SyncManager.Instance.GetFilteredSelectableEntityList<CostCentres>(_Value, Entities.CostCentre);
                                    return result;
                                };
                                stockAreaCodeField = costCentresField;
                                break;

                            case "Asset":
                                // For Asset the area code is plain text, with no picker or
                                // suggestion list.
                                stockAreaCodeField = new SimplePresentationField
                                {
                                    FieldType = "FieldType_Text",
                                    Label     = "Asset"
                                };
                                break;

                        }


                        // Whichever field was built gets the StockAreaCode id, so later changes
                        // reach the matching branches, and it becomes a pinnable, mandatory field.
                        stockAreaCodeField.FieldId = "StockAreaCode";
                        stockAreaCodeField.IsPinnable = true;
                        stockAreaCodeField.IsMandatory = true;
                        stockAreaCodeField.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                        // The new field raises this same handler, so its own changes are stored
                        // like any other.
                        stockAreaCodeField.ValueChanged += Field_ValueChanged;
                        // Inserting at the removed field's index keeps the row order unchanged for
                        // the view.
                        DetailSet.PresentationFields.Insert(index, stockAreaCodeField);
                        m_View.NotifyIndexOfDataSetChanged(DetailSet.SetType, DetailSet.PresentationFields.IndexOf(stockAreaCodeField));
                    }
                    else if (updatedField.FieldId.Equals("StockTypeCode") && !string.IsNullOrEmpty(value))
                    {
                        // Folder entries are skipped, so only a real stock type with a matching
                        // code changes the precision.
                        var stockType               = m_Realm.All<StockTypes>().FirstOrDefault(s => s.Code == value && !s.IsFolder);
                        var quantityField = DetailSet.PresentationFields.Find(q => q.FieldId == "Quantity") as SimplePresentationField;

                        if (stockType != null)
                        {
                            // Whole-number stock types get 0 decimals; otherwise the user's
                            // security precision applies. For example, with a precision of 2, a
                            // quantity shows two decimal places.
                            quantityField.DecimalPrecision =
                                (stockType.IsUseIntegers) ? 0 : ApplicationState.UserSecurity.DecimalPrecision;

                            // When a stock type is found, the Quantity field must exist; a missing
                            // field leaves quantityField null and throws above.
                            m_View.NotifyIndexOfDataSetChanged(DetailSet.SetType, DetailSet.PresentationFields.IndexOf(quantityField));
                        }
                    }

                    if (updatedField.FieldId.Equals("Barcode") && OperationMode != OperationMode.Create)
                    {
                        // Outside Create mode, barcode edits are tracked apart from other updates.
                        // An existing entry is overwritten even by an empty value, but a new entry
                        // is added only when the value is non-empty.
                        if (m_UpdatedBarcode.ContainsKey(fieldId))
                        {
                            m_UpdatedBarcode[fieldId] = value;
                        }
                        else if(!string.IsNullOrEmpty(value))
                        {
                            m_UpdatedBarcode.Add(fieldId, value);
                        }
                    }
                    else
                    {
                        // Every other field, and Barcode in Create mode, records its id and final
                        // value here.
                        AddToUpdatedItems(fieldId, value);
                    }
                }
                // Update the UI
                // First of all, where is the field located?

                if (DetailSet.PresentationFields.Contains(updatedField))
                {
                    // The sets are checked in this order and only the first one holding the field
                    // is refreshed. A field held by none of them gets no row refresh.
                    m_View.NotifyIndexOfDataSetChanged(DetailSet.SetType, DetailSet.PresentationFields.IndexOf(updatedField));
                }
                else if (AttachmentSet.PresentationFields.Contains(updatedField))
                {
                    m_View.NotifyIndexOfDataSetChanged(AttachmentSet.SetType, AttachmentSet.PresentationFields.IndexOf(updatedField));
                }
                else if (NotesSet.PresentationFields.Contains(updatedField))
                {
                    m_View.NotifyIndexOfDataSetChanged(NotesSet.SetType, NotesSet.PresentationFields.IndexOf(updatedField));
                }
                else if (ServiceSet.PresentationFields.Contains(updatedField))
                {
                    m_View.NotifyIndexOfDataSetChanged(ServiceSet.SetType, ServiceSet.PresentationFields.IndexOf(updatedField));
                }
                else if (SafetySet.PresentationFields.Contains(updatedField))
                {
                    m_View.NotifyIndexOfDataSetChanged(SafetySet.SetType, SafetySet.PresentationFields.IndexOf(updatedField));
                }
                else if (PresetSet.PresentationFields.Contains(updatedField))
                {
                    m_View.NotifyIndexOfDataSetChanged(PresetSet.SetType, PresetSet.PresentationFields.IndexOf(updatedField));
                }
            }
        }
	}
}
