/*
 * Drives the asset-units edit screen by building one detail set of fields, filling it from the
 * local Realm or a barcode lookup, and saving the edited unit values as an entity update. The
 * constructor builds the Barcode, Description and DateTime fields, then one numeric field per
 * UnitTypes record; ActionPopulateAllFields then loads them by asset code. Field events feed
 * FieldOnValueChanged, which collects changed values in m_UpdatedItems keyed by field id. A
 * barcode entry clears those pending changes and reloads the asset, online through the API and
 * offline through the work group's assets in Realm. ActionSaveAsync validates the fields, stores a
 * pending EntityUpdate in Realm, then syncs it online or applies it offline through SyncManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;

using Realms;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Holds one asset's field set and its unsaved edits, and talks to the view only through the
    /// IAssetUnitView calls below.
    /// </summary>
    public class AssetUnitPresenter
    {
        /// <summary>
        /// Opened in the constructor and replaced by a fresh instance on each offline barcode
        /// lookup.
        /// </summary>
        private Realm m_Realm;

        /// <summary>
        /// Pending edits as field id to string value; unit fields use the UnitTypes code as key. It
        /// becomes the update's Items on save, and whether it is empty decides between save and "no
        /// changes" and whether discarding asks for confirmation.
        /// </summary>
        private readonly Dictionary<string, string> m_UpdatedItems;

        private readonly Views.IAssetUnitView m_View;

        /// <summary>
        /// Set at the end of InitialiseFields, so FieldOnValueChanged ignores only events raised
        /// while the fields are being built.
        /// </summary>
        private bool m_IsInitialised;

        /// <summary>
        /// Starts as the constructor's entity code and is replaced by the code of whatever asset a
        /// lookup finds; on save it is sent as the EntityCode.
        /// </summary>
        private string m_Code;

        public PresentationSet DetailSet { get; }

        private const string c_DateTime = "DateTime";

        private const string c_Barcode = "Barcode";

        private const string c_Description = "Description";

        /// <summary>
        /// Opens the Realm, stores the code and builds the fields; it loads no values, so the
        /// caller runs ActionPopulateAllFields afterwards.
        /// </summary>
        public AssetUnitPresenter(Views.IAssetUnitView _View, string _EntityCode)
        {
            Log.Debug("AssetUnitPresenter - ctor");

            m_View = _View;

            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            m_UpdatedItems = new Dictionary<string, string>();

            m_Code = _EntityCode;

            if (DetailSet == null)
            {
                DetailSet = new PresentationSet("Units", true) {SetType = "setTypeDetails"};
            }
            else
            {
                DetailSet.PresentationFields.Clear();
            }

            InitialiseFields();
        }

        /// <summary>
        /// Fields go in at fixed positions (Barcode 0, Description 1, DateTime 2), followed by the
        /// unit types in Realm order. Barcode is enabled but not checkable, Description and
        /// DateTime are disabled and not checkable, and unit fields take the enabled, checkable
        /// defaults.
        /// </summary>
        private void InitialiseFields()
        {
            Log.Debug("AssetUnitPresenter InitialiseFields");

            AddPresentationField(c_Barcode, c_Barcode, "FieldType_Text", true, false);

            AddPresentationField(c_Description, c_Description, "FieldType_Text", false, false);

            AddPresentationField(c_DateTime, "Last Edit DateTime", "FieldType_DateTime", false, false);

            foreach (var unitType in m_Realm.All<UnitTypes>())
            {
                // Each unit field uses the unit type's Code as its id, which is the key later
                // matched by ActionPopulateUnitFields and stored in m_UpdatedItems, and its Data
                // as the label.
                AddPresentationField(unitType.Code, unitType.Data, "FieldType_Number");
            }

            m_IsInitialised = true;
        }

        /// <summary>
        /// Does nothing when m_Code is empty or no Asset has that key. When the asset exists but
        /// has no AssetUnits, only the barcode is filled.
        /// </summary>
        public void ActionPopulateAllFields()
        {
            Log.Debug("AssetUnitPresenter ActionPopulateAllFields");

            if (!string.IsNullOrEmpty(m_Code))
            {
                var asset = m_Realm.Find<Asset>(m_Code);

                if (asset != null)
                {
                    ActionPopulateBarcodeField(asset.Barcode);

                    var assetUnits = m_Realm.Find<AssetUnits>(asset.Code);

                    if (assetUnits != null)
                    {
                        // ElementAt(0) needs at least one unit, since only the first unit's edit
                        // time is shown. Formatting and reparsing drops fractions of a second, and
                        // if the parse fails the value is DateTime.MinValue.
                        var dt = assetUnits.Units.ElementAt(0).CurrentUnitsEditDateTime.ToString("yyyy'-'MM'-'dd HH:mm:ss");
                        DateTime.TryParse(dt, out var lastUnitsEditDateTime);

                        ActionPopulateDescriptionField(asset.Description);

                        // The parsed value has Kind Unspecified, so ToLocalTime treats it as UTC
                        // and shifts it to device local time.
                        ActionPopulateLastEditDateTimeField(lastUnitsEditDateTime.ToLocalTime());

                        foreach (var unit in assetUnits.Units)
                        {
                            // Values are matched to fields by unit type code, and CurrentUnits is
                            // shown as its string form.
                            ActionPopulateUnitFields(unit.UnitType.Code, unit.CurrentUnits.ToString());
                        }
                    }

                    m_Code = asset.Code;
                }
            }
        }


        /// <summary>
        /// Writes the barcode only when it differs, but always notifies the view of the field's
        /// position.
        /// </summary>
        private void ActionPopulateBarcodeField(string _Barcode)
        {
            Log.Debug($"AssetUnitPresenter ActionPopulateBarcodeField _Barcode={_Barcode}");

            var field = DetailSet.PresentationFields.Find(q => q.FieldId == c_Barcode) as SimplePresentationField;

            if (field != null)
            {
                if (!field.DisplayValue.Equals(_Barcode))
                {
                    field.DisplayValue = _Barcode;
                }
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
        }

        /// <summary>
        /// Only the barcode field gets the scan events. Every field is subscribed to value and
        /// checkbox changes, which route user edits into FieldOnValueChanged and
        /// FieldOnCheckboxChanged.
        /// </summary>
        private void AddPresentationField(string _FieldId, string _Label, string _FieldType, bool _Enabled = true, bool _Checkable = true)
        {
            Log.Debug($"AssetUnitPresenter AddPresentationField _FieldId={_FieldId} _Label={_Label} _FieldType={_FieldType}");

            var field = new SimplePresentationField
            {
                FieldId = _FieldId,
                FieldType = _FieldType,
                Enabled = _Enabled,
                Label = _Label,
                IsCheckable = _Checkable
            };

            if (field.FieldId == c_Barcode)
            {
                field.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                field.BarcodeCaptured += Field_BarcodeCaptured;
            }

            DetailSet.PresentationFields.Add(field);

            field.ValueChanged += FieldOnValueChanged;

            field.CheckboxChanged += FieldOnCheckboxChanged;
        }

        /// <summary>
        /// Forwards a completed scan, with the field it was made for, to the shared scan handling.
        /// </summary>
        private void Field_BarcodeCaptured(object _Sender, BarcodeCapturedEventArgs _E)
        {
            Log.Debug($"AssetUnitPresenter Field_BarcodeCaptured Field = {_E.Field.Label}");

            ActionProcessScannedBarcode(_E.Barcode, _E.Field);
        }

        /// <summary>
        /// Dispatches on the concrete field type. Only a selectable-entity field can report a miss,
        /// so simple and list fields always count as found. The view plays a success or failure
        /// sound either way and shows a snackbar only on a miss.
        /// </summary>
        public void ActionProcessScannedBarcode(string _Barcode, BasePresentationField _Field)
        {
            Log.Debug($"AssetUnitPresenter ActionProcessScannedBarcode Barcode = {_Barcode} Field = {_Field.Label}");

            var found = true;

            if (_Field is SimplePresentationField simpleField)
            {
                simpleField.UpdateDisplayValue(_Barcode);
            }
            else
            {
                if (_Field is SelectableEntityPresentationField selectableEntityField)
                {
                    found = selectableEntityField.SelectItemByBarcode(_Barcode, true);
                }
                else
                {
                    if (_Field is ListPresentationField listField)
                    {
                        listField.SelectItem(_Barcode);
                    }
                }
            }

            if (!found)
            {
                m_View.ShowSnackBar($"{_Barcode} not found");
            }

            m_View.PlaySound(found);
        }

        /// <summary>
        /// The first checkbox change on any field enables the DateTime field and stamps it with the
        /// current local time. Once the field is enabled, later checkbox changes return at the
        /// enabled check and leave the stamp alone.
        /// </summary>
        private void FieldOnCheckboxChanged(object _Sender, EventArgs _E)
        {
            Log.Debug("AssetUnitPresenter FieldOnCheckboxChanged ");

            if (DetailSet.PresentationFields.Find(q => q.FieldId == c_DateTime) is not SimplePresentationField field)
            {
                return;
            }

            if (field.Enabled)
            {
                return;
            }

            field.Enabled = true;

            var now = DateTime.Now;

            // Value keeps the DateTime itself, which FieldOnValueChanged formats as "yyyy-MM-dd
            // HH:mm:ss" for DateTime-type fields; DisplayValue uses the "f" long-date, short-time
            // pattern.
            field.Value = now;

            field.DisplayValue = now.ToString("f");

            field.OnValueChanged();

            if (DetailSet.PresentationFields.Contains(field))
            {
                m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
            }
        }

        /// <summary>
        /// Clears every field's error first, then flags each mandatory field whose DisplayValue is
        /// empty. Each failure appends a newline, the label, " - " and the message, so two failures
        /// give "\nA - msg\nB - msg". It returns false if any field failed.
        /// </summary>
        public bool Validate(out string _Error)
        {
            Log.Debug("AssetUnitPresenter Validate");
            var success = true;
            _Error = string.Empty;

            foreach (var field in DetailSet.PresentationFields)
            {
                Log.Debug("...ID: " + field.FieldId + " type: " + field.FieldType + " ");

                if (field is not BasePresentationField baseField)
                {
                    continue;
                }

                Log.Debug($"...baseField IsMandatory: {baseField.IsMandatory}  DisplayValue: {baseField.DisplayValue} ");

                baseField.ErrorMessage = string.Empty;

                if (!baseField.IsMandatory || !string.IsNullOrEmpty(baseField.DisplayValue))
                {
                    continue;
                }

                baseField.ErrorMessage = Labeller.Get(MainMenuLabels.FieldIsMandatory);

                Log.Debug("...baseField ErrorMessage " + baseField.ErrorMessage);

                success = false;

                _Error = _Error + "\n" + baseField.Label + " - " + baseField.ErrorMessage;
            }

            Log.Debug($"Validate Error if any - {_Error} ");

            Log.Debug("Validate ...FINISH ");

            return success;
        }

        /// <summary>
        /// Returns false on failed validation or on any exception. It returns true when there was
        /// nothing to save and also after a save, even when the server response was judged invalid.
        /// </summary>
        public async Task<bool> ActionSaveAsync()
        {
            Log.Debug("AssetUnitPresenter ActionSaveAsync");

            try
            {
                if (!Validate(out var error))
                {
                    // A full refresh lets the view show the error messages that Validate just set
                    // on the fields.
                    m_View.NotifyDataSetChanged();

                    if (!string.IsNullOrEmpty(error))
                    {
                        m_View.ShowSnackBar(error);
                    }

                    return false;
                }

                if (m_UpdatedItems.Any())
                {
                    m_View.NotifyShowProgressDialog();
                    var dateTimeOffset = DateTimeOffset.UtcNow;
                    // The UTC tick count serves as the update's PhoneCode and is the value used to
                    // read the stored update back below.
                    var code = dateTimeOffset.Ticks.ToString();

                    var entityUpdate = new GalmeVio.UI.Mobile.UiEntityUpdate
                    {
                        EntityType = GalmeVio.G.Entities.Asset.ToString(),
                        EntityCode = m_Code,
                        PhoneCode = code,
                        User = ApplicationState.UserID,
                        ActualDateTime = dateTimeOffset.ToString(),
                        Items = m_UpdatedItems,
                        PellerelAction = GalmeVio.G.PelleRelAction.AssetUnit.ToString()
                    };

                    // Uses its own Realm instance for the write rather than m_Realm.
                    var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                    using (var transaction = realm.BeginWrite())
                    {
                        var updateToSave = new EntityUpdate(entityUpdate)
                        {
                            RequestStatus = RequestStatusEnum.Pending
                        };

                        // Passing false adds without update, so Realm throws if an object with the
                        // same primary key already exists, and the catch below reports it.
                        realm.Add(updateToSave, false);

                        transaction.Commit();
                    }

                    // Online, the stored update is converted and sent. The screen closes only if
                    // the server processed it or returned an entity code; otherwise it stays open,
                    // but the pending edits are still cleared below.
                    if (ApplicationState.IsOnline)
                    {
                        Log.Debug("AssetUnitPresenter - ActionSaveAsync is valid, is on-line, send update");

                        var upd = realm.Find<EntityUpdate>(code);
                        var server = upd.ToServerEntityUpdate();

                        var response = await SyncManager.Instance.SyncEntityUpdateAsync(server, AppSettings.Instance.UseLiveConnection);

                        if (response.IsProcessed || !string.IsNullOrEmpty(response.EntityCode))
                        {
                            m_View.ShowSnackBar(Labeller.Get(MainMenuLabels.SavedSuccesfully));

                            m_View.NavigateBack();
                        }
                        else
                        {
                            m_View.ShowSnackBar(Labeller.Get(MainMenuLabels.InvalidResponse));
                        }
                    }
                    else
                    {
                        // Offline, the update is applied locally, as a create when no AssetUnits
                        // exists yet for m_Code and as an update otherwise.
                        var assetToUpdateExists = realm.Find<AssetUnits>(entityUpdate.EntityCode) != null;

                        if (!assetToUpdateExists)
                        {
                            SyncManager.Instance.OfflineCreate<AssetUnits>(entityUpdate);
                        }
                        else
                        {
                            SyncManager.Instance.OfflineUpdate<AssetUnits>(entityUpdate);
                        }

                        m_View.NavigateBack();
                    }

                    // Clearing here means a later discard will not ask for confirmation and a
                    // second save reports no changes.
                    m_UpdatedItems.Clear();

                    m_View.NotifyDataSetChanged();
                }
                else
                {
                    m_View.ShowSnackBar(Labeller.Get(MainMenuLabels.SaveNoChanges));
                }

                return true;
            }
            catch (GarveviaWebApiException hcEx)
            {
                m_View.ShowSnackBar(hcEx.Message);
                Log.Debug(hcEx.Message);
            }
            catch (Exception ex)
            {
                m_View.ShowSnackBar(ex.Message);
                Log.Debug(ex.Message);
            }
            finally
            {
                // Runs on every exit path, including validation failure and "no changes", where
                // the dialog was never shown.
                m_View.NotifyDismissProgressDialog();
            }

            return false;
        }

        /// <summary>
        /// Leaves at once when there are no pending edits; otherwise it leaves only if the user
        /// confirms the dialog.
        /// </summary>
        public async void ActionDiscardChangesConfirmationAsync()
        {
            Log.Debug("EditPresenter ActionDiscardChangesConfirmationAsync");

            if (m_UpdatedItems.Any())
            {
                var title = Labeller.Get(MainMenuLabels.Confirmation);
                var message = Labeller.Get(MainMenuLabels.ConfirmDiscardChanges);
                var yes = Labeller.Get(MainMenuLabels.Yes);
                var no = Labeller.Get(MainMenuLabels.No);

                var confirmed = await m_View.NotifyShowDialogAsync(title, message, yes, no);

                if (confirmed)
                {
                    m_View.NavigateBack();
                }
            }
            else
            {
                m_View.NavigateBack();
            }
        }

        /// <summary>
        /// Hands the field and its list position to the view, which starts a scan for that field.
        /// </summary>
        private void Field_BarcodeCaptureSelected(object _Sender, PresentationFieldEventArgs _E)
        {
            Log.Debug("AssetUnitPresenter Field_BarcodeCaptureSelected");

            m_View.ActionBarcodeCapture(_E.Field, _E.Position);
        }

        /// <summary>
        /// The barcode is never stored, since it selects the asset rather than being an edit. A
        /// repeated key keeps only its latest value. The save button is shown here but never
        /// hidden.
        /// </summary>
        private void AddToUpdatedItems(string _Key, string _Value)
        {
            if (_Key == c_Barcode)
            {
                return;
            }

            if (m_UpdatedItems.ContainsKey(_Key))
            {
                m_UpdatedItems[_Key] = _Value;
            }
            else
            {
                m_UpdatedItems.Add(_Key, _Value);
            }

            if (m_UpdatedItems.Any())
            {
                m_View.SetSaveButtonVisibility(true);
            }
        }

        /// <summary>
        /// Derives a string for the changed field, runs an asset lookup when the barcode changed,
        /// refreshes the field's row, then records the value.
        /// </summary>
        private async void FieldOnValueChanged(object _Sender, EventArgs _E)
        {
            if (!m_IsInitialised)
            {
                return; // dont process when populating the view
            }

            var field = (BasePresentationField)_Sender;

            var id = field.FieldId;

            var value = string.Empty;

            if (field.FieldType.Equals("FieldType_DateTime"))
            {
                // Only a DateTime-type field reaches this cast, and its Value must be a DateTime;
                // a null Value leaves the string empty.
                if(field.Value != null)
                    value = ((DateTime)field.Value).ToString("yyyy'-'MM'-'dd HH:mm:ss");
            }
            else
            {
                value = field.DisplayValue ;
            }

            if (!string.IsNullOrEmpty(value))
            {
                field.ErrorMessage = string.Empty;
            }

            // A non-empty barcode starts a new asset, so the edits for the previous one are
            // discarded before loading.
            if (field.FieldId.Equals(c_Barcode) && !string.IsNullOrEmpty(value))
            {
                m_UpdatedItems.Clear();

                if (ApplicationState.IsOnline)
                {
                    m_View.NotifyShowProgressDialog();

                    var assetSummary = await GarveviaApi.Instance.GetAssetUnitByBarcode(value);

                    m_View.NotifyDismissProgressDialog();

                    if (assetSummary != null && assetSummary.Code != null)
                    {
                        // The server returns date and time as separate strings, joined with a
                        // space before parsing. Unlike the local paths, the result is not
                        // converted with ToLocalTime.
                        var dt = $"{assetSummary.AssetUnits.ElementAt(0).CurrentUnitsEditDate} {assetSummary.AssetUnits.ElementAt(0).CurrentUnitsEditTime}";
                        DateTime.TryParse(dt, out var lastUnitsEditDateTime);

                        ActionPopulateDescriptionField(assetSummary.Description);

                        ActionPopulateLastEditDateTimeField(lastUnitsEditDateTime);

                        foreach (var unit in assetSummary.AssetUnits)
                        {
                            ActionPopulateUnitFields(unit.UnitTypeCode, unit.CurrentUnits);
                        }

                        m_Code = assetSummary.Code;
                    }
                    else
                    {
                        // On a miss the barcode is cleared and flagged, and m_Code keeps its
                        // previous asset.
                        field.ClearValue();

                        field.ErrorMessage = "Asset not found!";
                    }
                }
                else
                {
                    // A fresh instance makes sure the query below sees the current state of the
                    // Realm.
                    m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                    var wg = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                    // The null-conditional chain turns a missing work group or asset list into a
                    // null asset, which is handled as "Asset not found!".
                    var wgAssets = wg?.WorkGroupAssets?.ToList();

                    var assets = wgAssets?.Select(wga => wga.Asset);

                    // Only assets assigned to the current work group are searched, and the
                    // comparison mode comes from AppSettings.
                    var asset = assets?.FirstOrDefault(a => a.Barcode.Equals(value, AppSettings.BarcodeStringComparison));

                    if (asset != null)
                    {
                        ActionPopulateDescriptionField(asset.Description);

                        var assetUnits = m_Realm.Find<AssetUnits>(asset.Code);

                        if (assetUnits != null)
                        {
                            var dt = assetUnits.Units.ElementAt(0).CurrentUnitsEditDateTime.ToString("yyyy'-'MM'-'dd HH:mm:ss");
                            DateTime.TryParse(dt, out var lastUnitsEditDateTime);

                            ActionPopulateLastEditDateTimeField(lastUnitsEditDateTime.ToLocalTime());

                            foreach (var unit in assetUnits.Units)
                            {
                                ActionPopulateUnitFields(unit.UnitType.Code, unit.CurrentUnits.ToString());
                            }
                        }
                        else
                        { // first time only - create asset units for the asset and populate from that
                            
                            // The using declaration keeps the transaction open to the end of this
                            // block, and Commit runs before the new units are read for display.
                            using var transaction = m_Realm.BeginWrite();
                            
                            var assetUnitsAs = new AssetUnits(){Code = asset.Code};

                            foreach (var ut in m_Realm.All<UnitTypes>())
                            {
                                // Creates one AssetUnit per UnitTypes record, so every unit field
                                // has a matching unit; each unit is added with update set to true.
                                var au = new AssetUnit() {UnitType = ut};

                                assetUnitsAs.Units.Add(au);

                                m_Realm.Add(au, true);
                            }

                            m_Realm.Add(assetUnitsAs);

                            transaction.Commit();

                            var dt = assetUnitsAs.Units.ElementAt(0).CurrentUnitsEditDateTime.ToString("yyyy'-'MM'-'dd HH:mm:ss");
                            DateTime.TryParse(dt, out var lastUnitsEditDateTime);

                            ActionPopulateLastEditDateTimeField(lastUnitsEditDateTime.ToLocalTime());

                            foreach (var unit in assetUnitsAs.Units)
                            {
                                ActionPopulateUnitFields(unit.UnitType.Code, unit.CurrentUnits.ToString());
                            }

                        }

                        m_Code = asset.Code;
                    }
                    else
                    {
                        field.ClearValue();
                        field.ErrorMessage = "Asset not found!";
                    }
                }
            }

            // The Contains check keeps a field outside the set from being notified at index -1.
            if (DetailSet.PresentationFields.Contains(field))
            {
                m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
            }

            // Runs even when the value is empty, so a cleared unit field is recorded as an empty
            // string.
            AddToUpdatedItems(id, value);
        }

        /// <summary>
        /// Writes the description only when it differs and always notifies the view of the field's
        /// position.
        /// </summary>
        private void ActionPopulateDescriptionField(string _Description)
        {
            Log.Debug("AssetUnitPresenter ActionPopulateDescriptionField ");

            var field = DetailSet.PresentationFields.Find(q => q.FieldId == c_Description) as SimplePresentationField;

            if (field != null)
            {
                if (!field.DisplayValue.Equals(_Description))
                {
                    field.DisplayValue = _Description;
                }
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
        }

        /// <summary>
        /// Sets only DisplayValue, in the "f" pattern, so Value keeps whatever
        /// FieldOnCheckboxChanged stored there.
        /// </summary>
        private void ActionPopulateLastEditDateTimeField(DateTime _DateTime)
        {
            Log.Debug("AssetUnitPresenter ActionPopulateLastEditDateTimeField ");

            var field = DetailSet.PresentationFields.Find(q => q.FieldId == c_DateTime) as SimplePresentationField;

            if (field != null)
            {
                field.DisplayValue = _DateTime.ToString("f");
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
        }

        /// <summary>
        /// Looks the field up by unit type code; the display value changes only when the new string
        /// differs.
        /// </summary>
        private void ActionPopulateUnitFields(string _FieldId, string _Value)
        {
            Log.Debug("AssetUnitPresenter ActionPopulateUnitFields ");

            var field = DetailSet.PresentationFields.Find(q => q.FieldId == _FieldId) as SimplePresentationField;

            if (field != null)
            {
                if (!field.DisplayValue.Equals(_Value))
                {
                    field.DisplayValue = _Value;
                }
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
        }

        /// <summary>
        /// The screen title is a fixed English string and does not go through Labeller.
        /// </summary>
        public string GetToolbarTitle()
        {
            return "Asset Units";
        }
    }
}
