/*
 * Handles the save side of an entity edit screen. It copies scanned barcode and RFID values into
 * detail fields and finds the device location, falling back to the last known fix. It checks
 * mandatory fields and runs the save sequence, writes preset screen values back into stored Realm
 * entities, toggles field editability, and looks up related records. The methods share the field
 * sets (DetailSet, PresetSet, NotesSet, AttachmentSet), the pending-change dictionaries
 * m_UpdatedItems and m_UpdatedBarcode, m_View and m_Realm. A save must pass Validate first, then
 * stores barcode changes before the other field changes; a stock create then needs the code
 * returned by that second save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Realms;
using BRARENEX.MobileBase.Interface;
using System.Threading.Tasks;
using PelleRel.Common.Views;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Sync;
using static Android.Provider.Settings;
using PelleRel.Common.Settings;
using static GalmeVio.G;
using Java.Util;
using GalmeVio.Extensions;
using Android.Media;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Utils;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        /// <summary>
        /// Finds the detail field whose FieldId is "Barcode"; if it is missing or not a
        /// SimplePresentationField, the as cast gives null and the call does nothing. The value
        /// goes to UpdateDisplayValue unchecked, so null or empty input is passed through as is.
        /// </summary>
        public void ActionPopulateBarcode(string _Barcode)
        {
            Log.Debug("EditPresenter ActionPopulateBarcode  ");
            var control = DetailSet.PresentationFields.Find(q => q.FieldId == "Barcode") as SimplePresentationField;

            if (control != null)
            {
                control.UpdateDisplayValue(_Barcode);
            }
        }
                
        /// <summary>
        /// Writes the tag into the field with FieldId "RFID". When creating, it also fills the
        /// barcode from the same tag, so a new record scanned only by RFID still gets a barcode
        /// value.
        /// </summary>
        public void ActionPopulateRfid(string _Rfid)
        {
            Log.Debug("EditPresenter ActionPopulateRfid  ");
            var control = DetailSet.PresentationFields.Find(q => q.FieldId == "RFID") as SimplePresentationField;

            if (control != null)
            {
                control.UpdateRfidValue(_Rfid, false);
            }

            // Only in Create mode; an edit never copies the tag into the barcode.
            if (OperationMode == Constants.OperationMode.Create)
            {
                var barcode = DetailSet.PresentationFields.Find(q => q.FieldId == "Barcode") as SimplePresentationField;

                // A barcode that already has a value is kept. For example, creating with an empty
                // barcode and scanning tag X sets both RFID and Barcode to X, but a barcode
                // already holding B1 stays B1.
                if (barcode != null && string.IsNullOrEmpty(barcode.DisplayValue))
                {
                    ActionPopulateBarcode(_Rfid);
                }
            }
        }

        /// <summary>
        /// Asks for a fresh fix at best accuracy. Every exception, including unsupported, disabled
        /// or denied location, falls through to the last-known lookup. The caller therefore gets a
        /// fresh fix, a cached fix or null, and must handle null because GetLocationAsync itself
        /// may return null without throwing.
        /// </summary>
        public async Task<Location> GetCurrentLocationAsync()
        {
            Log.Debug("EditPresenter GetCurrentLocationAsync  ");
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Best);
                var location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    Log.Debug($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
                }

                return location;
            }
            catch (FeatureNotSupportedException)
            {
                // Each catch below takes the same fallback, so the exception type only matters for
                // readability.
                return await GetLastKnownLocationAsync();
            }
            catch (FeatureNotEnabledException)
            {
                return await GetLastKnownLocationAsync();
            }
            catch (PermissionException)
            {
                return await GetLastKnownLocationAsync();
            }
            catch (Exception ex)
            {
                return await GetLastKnownLocationAsync();
            }
        }
         

        /// <summary>
        /// Returns the location the platform has cached, which may be old or null. Any exception
        /// inside the lookup yields null instead of propagating, which is what lets
        /// GetCurrentLocationAsync use it as a fallback from inside its own catch blocks.
        /// </summary>
        public async Task<Location> GetLastKnownLocationAsync()
        {
            Log.Debug("EditPresenter GetLastKnownLocationAsync  ");
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    Log.Debug($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
                }

                return location;
            }
            catch (FeatureNotSupportedException ex)
            {
            }
            catch (FeatureNotEnabledException ex)
            {
            }
            catch (PermissionException ex)
            {
            }
            catch (Exception ex)
            {
            }

            // Reached only after one of the catch blocks above ran.
            return null;
        }

        /// <summary>
        /// Selects the item matching _Value in the StockAreaTypeCode list field; a missing field or
        /// one of another type leaves the screen untouched.
        /// </summary>
        public void ActionPopulateStockAreaType(string _Value)
        {
            Log.Debug("EditPresenter ActionPopulateStockAreaType  ");
            var control = DetailSet.PresentationFields.Find(q => q.FieldId == "StockAreaTypeCode") as ListableEntityPresentationField;

            if (control != null)
            {
                control.SelectItem(_Value);
            }
        }

        /// <summary>
        /// Returns (succeeded, saved selectable). A validation failure returns (false, null) before
        /// any save; any exception is shown in a snackbar and also gives (false, null). The finally
        /// block dismisses the progress dialog on every path out of the try, including the
        /// validation-failure return, where the dialog was never shown.
        /// </summary>
        public async Task<(bool, ISelectableEntity)> ActionSaveAsync()
        {
            Log.Debug($"EditPresenter ActionSaveAsync  m_EntityType: {m_EntityType}");

            try
            {
                // Validate writes per-field error messages, and NotifyDataSetChanged makes the
                // view redraw them. The combined text is shown only when it is non-empty.
                if (!Validate(out string error))
                {
                    m_View.NotifyDataSetChanged();

                    if (!string.IsNullOrEmpty(error))
                    {
                        m_View.ShowSnackBar(error);
                    }

                    return (false, null);
                }

                m_View.NotifyShowProgressDialog();

                // Barcode changes are saved on their own with the IDPGT action before the other
                // field changes, and their return value is not used.
                await PerformSaveAsync(m_UpdatedBarcode, PelleRelAction.IDPGT.ToString());

                // A snapshot of the pending values taken before the main save. The stock item save
                // below works from this copy, whatever PerformSaveAsync does to m_UpdatedItems.
                var updatedItemsBackup = new Dictionary<string, string>();

                //if Stock and Create we need to create the Item First
                if (m_TypeEntities == Entities.Stock)
                {
                    foreach (var updatedItem in m_UpdatedItems)
                    {
                        updatedItemsBackup.Add(updatedItem.Key, updatedItem.Value);
                    }
                }

                // Captured before saving, so the stock branch uses the mode as it was when the
                // save started.
                bool wasCreate = OperationMode == Constants.OperationMode.Create;
                // The returned code identifies the saved entity. It is reported to the view below
                // and, for a stock create, becomes the StockCode of the item save.
                string code = await PerformSaveAsync(m_UpdatedItems, wasCreate ? PelleRelAction.ACI.ToString() : PelleRelAction.UI.ToString());

                if (m_TypeEntities == Entities.Stock && wasCreate)
                {
                    // The presenter's entity type and code are switched to the new record.
                    // Example: creating stock, the main save returns S100, the snapshot gets
                    // StockCode=S100 and is saved again with ACI, and the view is told ("S100",
                    // "StockAndItems").
                    m_EntityType = Entities.StockAndItems.ToString();
                    m_EntityCode = code;
                    // Add throws ArgumentException if the snapshot already holds a StockCode key;
                    // the generic catch then shows it in the snackbar.
                    updatedItemsBackup.Add("StockCode", m_EntityCode);


                    await PerformSaveAsync(updatedItemsBackup, PelleRelAction.ACI.ToString());
                }

                // Pinnable presenters get no success notification. ChangeFieldsEditableStateTo
                // also returns false for them, so a successful pinnable save returns (false,
                // m_SavedSelectable).
                if (!IsPinnable)
                {
                    m_View.NotifyEntitySaveSuccessful(code, m_EntityType);
                }

                var actionSaveBoolResult = ChangeFieldsEditableStateTo(false);

                // m_SavedSelectable is not assigned in this method; the tuple carries whatever the
                // field holds at this point.
                return (actionSaveBoolResult, m_SavedSelectable);
            }
            catch (GarveviaWebApiException ex)
            {
                // Both catch blocks show the exception message to the user as is and log it.
                m_View.ShowSnackBar(ex.Message);
                Log.Debug(ex.Message);
            }
            catch (Exception ex)
            {
                m_View.ShowSnackBar(ex.Message);
                Log.Debug(ex.Message);
            }
            finally
            {
                m_View.NotifyDismissProgressDialog();
            }

            return (false, null);
        }

        /// <summary>
        /// Works only in asset capture mode for assets. Unpinned detail fields are cleared and
        /// pinned ones keep their value. Preset and notes fields are cleared whether pinned or not.
        /// </summary>
        private void ActionClearUnPinnedFields()
        {
            Log.Debug($"{nameof(EditPresenter)} {nameof(ActionClearUnPinnedFields)}  AssetCaptureMode: {AppSettings.Instance.AssetCapture}");

            //Pinning can only take place with assets
            if (!AppSettings.Instance.AssetCapture || m_TypeEntities != Entities.Asset)
            {
                return;
            }

            //Clear PresentationFields
            foreach (BasePresentationField presentationField in DetailSet.PresentationFields)
            {
                if (!presentationField.IsPinned)
                {
                    presentationField.ClearValue(true);
                }
                else
                {
                    // Pinned fields re-raise their change event, so handlers run again with the
                    // kept value.
                    presentationField.OnValueChanged();
                }
            }

            //Clear PresetFields
            foreach (BasePresentationField presentationField in PresetSet.PresentationFields)
            {
                presentationField.ClearValue(true);
            }

            //Clear Notes
            foreach (BasePresentationField presentationField in NotesSet.PresentationFields)
            {
                presentationField.ClearValue(true);
            }

        }

        /// <summary>
        /// Looks up the asset by primary key in m_Realm and does nothing if none is found. For each
        /// stored answer, the RightString(3) of its Code selects the matching preset field, and
        /// Data is overwritten with that field's screen value when the two differ. A code with no
        /// matching field gets "" from the lookup, so its Data is cleared.
        /// </summary>
        private void OffLineAssetPresetsUpdate(string _PhoneCode)
        {
            var assetItem = m_Realm.Find<Asset>(_PhoneCode);

            if(assetItem != null)
            {
                if (assetItem.PresetAnswers.Count() > 0)
                {
                    // Standard and global answers are written in two separate transactions. If the
                    // second throws, the standard answers are already committed.
                    using (var tran = m_Realm.BeginWrite())
                    {
                        for (int i = 0; i < assetItem.PresetAnswers.Count(); i++)
                        {
                            string currentCode = assetItem.PresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiStandardPresetValue(currentCode);
                                // The lookup never returns null, so this Equals call cannot hit
                                // null. A null Data compares unequal to "" and is replaced by "".
                                if (!uiValue.Equals(assetItem.PresetAnswers[i].Data))
                                {
                                    assetItem.PresetAnswers[i].Data = uiValue;
                                }
                            }

                        }
                        tran.Commit();
                    }
                }

                if (assetItem.GlobalPresetAnswers.Count() > 0)
                {
                    using (var tran = m_Realm.BeginWrite())
                    {

                        for (int i = 0; i < assetItem.GlobalPresetAnswers.Count(); i++)
                        {
                            string currentCode = assetItem.GlobalPresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiGlobalPresetValue(currentCode);
                                if (!uiValue.Equals(assetItem.GlobalPresetAnswers[i].Data))
                                {
                                    assetItem.GlobalPresetAnswers[i].Data = uiValue;
                                }
                            }
                        }

                        tran.Commit();

                    }


                }

            }

        }

        /// <summary>
        /// Same matching and write-back as the asset version, applied to a Problem. Changes to the
        /// matching rules have to be made in the asset, problem and work order methods alike.
        /// </summary>
        private void OffLineProblemPresetsUpdate(string _PhoneCode)
        {
            var problemItem = m_Realm.Find<Problem>(_PhoneCode);

            if (problemItem != null)
            {
                if (problemItem.PresetAnswers.Count() > 0)
                {
                    using (var tran = m_Realm.BeginWrite())
                    {
                        for (int i = 0; i < problemItem.PresetAnswers.Count(); i++)
                        {
                            string currentCode = problemItem.PresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiStandardPresetValue(currentCode);
                                if (!uiValue.Equals(problemItem.PresetAnswers[i].Data))
                                {
                                    problemItem.PresetAnswers[i].Data = uiValue;
                                }
                            }

                        }
                        tran.Commit();
                    }
                }

                if (problemItem.GlobalPresetAnswers.Count() > 0)
                {
                    using (var tran = m_Realm.BeginWrite())
                    {

                        for (int i = 0; i < problemItem.GlobalPresetAnswers.Count(); i++)
                        {
                            string currentCode = problemItem.GlobalPresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiGlobalPresetValue(currentCode);
                                if (!uiValue.Equals(problemItem.GlobalPresetAnswers[i].Data))
                                {
                                    problemItem.GlobalPresetAnswers[i].Data = uiValue;
                                }
                            }
                        }

                        tran.Commit();

                    }


                }

            }

        }

        /// <summary>
        /// Same matching and write-back as the asset version, applied to a WorkOrder record found
        /// by its primary key.
        /// </summary>
        private void OffLineWorkOrderPresetsUpdate(string _PhoneCode)
        {
            var workOrderItem = m_Realm.Find<WorkOrder>(_PhoneCode);

            if (workOrderItem != null)
            {
                if (workOrderItem.PresetAnswers.Count() > 0)
                {
                    using (var tran = m_Realm.BeginWrite())
                    {
                        for (int i = 0; i < workOrderItem.PresetAnswers.Count(); i++)
                        {
                            string currentCode = workOrderItem.PresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiStandardPresetValue(currentCode);
                                if (!uiValue.Equals(workOrderItem.PresetAnswers[i].Data))
                                {
                                    workOrderItem.PresetAnswers[i].Data = uiValue;
                                }
                            }

                        }
                        tran.Commit();
                    }
                }

                if (workOrderItem.GlobalPresetAnswers.Count() > 0)
                {
                    using (var tran = m_Realm.BeginWrite())
                    {

                        for (int i = 0; i < workOrderItem.GlobalPresetAnswers.Count(); i++)
                        {
                            string currentCode = workOrderItem.GlobalPresetAnswers[i].Code.RightString(3);
                            if (!string.IsNullOrEmpty(currentCode))
                            {
                                string uiValue = GetUiGlobalPresetValue(currentCode);
                                if (!uiValue.Equals(workOrderItem.GlobalPresetAnswers[i].Data))
                                {
                                    workOrderItem.GlobalPresetAnswers[i].Data = uiValue;
                                }
                            }
                        }

                        tran.Commit();

                    }


                }

            }

        }

        /// <summary>
        /// Search in the PresetSet for hte specific code and get the UI value
        /// </summary>

        private string GetUiStandardPresetValue(string _PresetCode)
        {

            // Returned unchanged when no standard preset field matches the code.
            string value = "";

            foreach (var presentationField in PresetSet.PresentationFields)
            {

                // Fields whose FieldId starts with "GlobalPreset_" are skipped here. If a standard
                // and a global field share the same RightString(3) value, this method returns the
                // standard one's value and GetUiGlobalPresetValue returns the global one's.
                bool isStandardPreset = !presentationField.FieldId.StartsWith("GlobalPreset_");
                string FieldIdCode = presentationField.FieldId.RightString(3);

                // The direct cast throws InvalidCastException for any PresetSet field that is not
                // a BasePresentationField and is reached before a match.
                string currentGlobalValue = ((BasePresentationField)presentationField).DisplayValue?.ToString();

                if (FieldIdCode.Equals(_PresetCode) && isStandardPreset)
                {
                    // The first matching field wins, and a null display value becomes "".
                    value = currentGlobalValue ?? "";
                    break;
                }

            }
            return value;



        }

        /// <summary>
        /// Search in the PresetSet for hte specific code and get the UI value
        /// </summary>
        private string GetUiGlobalPresetValue(string _PresetCode)
        {
            // Returned unchanged when no global preset field matches the code.
            string value = "";

            foreach (var presentationField in PresetSet.PresentationFields)
            {

                // The mirror of the standard lookup: only ids starting with "GlobalPreset_"
                // qualify.
                bool isGlobalPreset = presentationField.FieldId.StartsWith("GlobalPreset_");
                string FieldIdCode = presentationField.FieldId.RightString(3);

                string currentGlobalValue = ((BasePresentationField)presentationField).DisplayValue?.ToString();

                // Both operands are plain bools computed above, so & gives the same result as &&
                // here.
                if (FieldIdCode.Equals(_PresetCode) & isGlobalPreset)
                {
                    value = currentGlobalValue ?? "";
                    break;
                }
            }

            return value;



        }

        /// <summary>
        /// With pending field or barcode changes, it asks for confirmation and navigates back only
        /// when the dialog returns true; with none, it goes back at once. Being async void, callers
        /// cannot await it, and navigation after the dialog happens later.
        /// </summary>
        public async void ActionDiscardChangesConfirmationAsync()
        {
            Log.Debug("EditPresenter ActionDiscardChangesConfirmationAsync  ");
            var hasUpdatedValues = m_UpdatedItems.Any();

            var hasUpdatedBarcode = m_UpdatedBarcode.Any();
            if (hasUpdatedValues || hasUpdatedBarcode)
            {
                 string label = Labeller.Get(MainMenuLabels.DialogAreYouSureTitle);
                 string message = Labeller.Get(MainMenuLabels.DialogDiscardUnsavedMessage);
                 string okLabel = Labeller.Get(MainMenuLabels.DialogDiscardButtonOk);
                 string cancelLabel = Labeller.Get(MainMenuLabels.DialogDiscardButtonCancel);

                // A false result keeps the user in the editor with the pending changes intact.
                var canGoBack = await m_View.NotifyShowDialogAsync(
                     label,
                     message, okLabel, cancelLabel);

                if (canGoBack)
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
        /// When pinning the EditView PresentationSet has to become not-editable
        /// but when unpinning with AssetCapture mode we need to go back from the second step editView
        /// to the first step editView and update the set to be editable
        /// </summary>
        /// <param name="_Enabled">When true set the set to be editable, when false out of edit mode</param>
        /// <returns></returns>
        public bool ChangeFieldsEditableStateTo(bool _Enabled)
        {
            // Sets ReadOnly to the opposite of _Enabled and applies _Enabled to every
            // BasePresentationField in the detail, notes, preset and attachment sets; fields of
            // other types are skipped.
            Log.Debug($"EditPresenter ChangeFieldsEditableStateTo  ");
            // Pinnable presenters never change editability: ReadOnly and the fields stay as they
            // are, and false is returned.
            if (IsPinnable)
                return false;

            ReadOnly = !_Enabled;

            //Update FieldsEditable DetailSet
            foreach (var presentationField in DetailSet.PresentationFields)
            {
                if (presentationField is BasePresentationField field)
                {
                    field.Enabled = _Enabled;
                }
            }

            //Update FieldsEditable Notes
            foreach (var presentationField in NotesSet.PresentationFields)
            {
                if (presentationField is BasePresentationField field)
                {
                    field.Enabled = _Enabled;
                }
            }

            //Update FieldsEditable Preset
            foreach (var presentationField in PresetSet.PresentationFields)
            {
                if (presentationField is BasePresentationField field)
                {
                    field.Enabled = _Enabled;
                }
            }

            //Update FieldsEditable Attachment
            foreach (var presentationField in AttachmentSet.PresentationFields)
            {
                if (presentationField is BasePresentationField field)
                {
                    field.Enabled = _Enabled;
                }
            }

            // The view is refreshed once, after all four sets have been updated.
            m_View.NotifyDataSetChanged();

            return true;
        }

        /// <summary>
        /// Passes the selected field and list position straight to the view's tree picker
        /// navigation.
        /// </summary>
        private void PickerSelected(object _Sender, PickerSelectedEventArgs _E)
        {
            Log.Debug($"{nameof(EditPresenter)} {nameof(PickerSelected)} {_E.Field} {_E.Position}");
            m_View.NavigateToTreePicker(_E.Field, _E.Position);
        }

        /// <summary>
        /// Any change in an attachment field only triggers a full redraw of the view.
        /// </summary>
        private void HandleAttachmentSetValueChange(object _Sender, EventArgs _EventArgs)
        {
            Log.Debug("EditPresenter HandleAttachmentSetValueChange  ");
            var fieldId = ((_Sender as BasePresentationField).FieldId);

            m_View.NotifyDataSetChanged();
        }

        /// <summary>
        /// Checks only the detail set. Each field's ErrorMessage is cleared first, so fields fixed
        /// since the last check lose stale errors. A mandatory field with a null or empty
        /// DisplayValue fails, but whitespace counts as filled.
        /// </summary>
        public bool Validate(out string _Error)
        {
            Log.Debug("EditPresenter Validate  m_EntityType: " + m_EntityType + " START ");
            var isValid = true;

            _Error = string.Empty;

            foreach (var presentationField in DetailSet.PresentationFields)
            {
                Log.Debug("...ID: " + presentationField.FieldId + " type: " + presentationField.FieldType + " ");
                if (presentationField is BasePresentationField baseField)
                {
                    Log.Debug($"...baseField IsMandatory: {baseField.IsMandatory}  DisplayValue: {baseField.DisplayValue} ");
                    baseField.ErrorMessage = string.Empty;
                    if (baseField.IsMandatory && string.IsNullOrEmpty(baseField.DisplayValue))
                    {
                        baseField.ErrorMessage = Labeller.Get(MainMenuLabels.ValidationErrorGeneric);
                        Log.Debug("...baseField ErrorMessage " + baseField.ErrorMessage);
                        isValid = false;
                        // Each failure adds a line that starts with a newline. For example, empty
                        // mandatory fields Name and Serial give "\nName - msg\nSerial - msg", and
                        // the method returns false.
                        _Error = _Error + "\n" + baseField.Label + " - " + baseField.ErrorMessage;
                    }
                }

            }

            Log.Debug("Validate Error if any - " + _Error + " ");
            Log.Debug("Validate ...FINISH ");
            return isValid;
        }

        /// <summary>
        /// Null or whitespace scans are ignored. The value goes to the first field whose Label
        /// equals "Barcode" exactly, matched by label rather than by FieldId as
        /// ActionPopulateBarcode does. If no field matches, nothing changes.
        /// </summary>
        public void GlobalScan(string _Value)
        {
            Log.Debug("EditPresenter GlobalScan  ");
            if (String.IsNullOrWhiteSpace(_Value))
                return;

            foreach (var presentationField in DetailSet.PresentationFields)
            {
                if (presentationField is BasePresentationField baseField)
                {
                    if (baseField.Label.Equals("Barcode"))
                    {
                        Log.Debug("EditPresenter - GlobalScan Label=Barcode");
                        baseField.DisplayValue = _Value;
                        // Raises the change event by hand after the direct DisplayValue
                        // assignment, so dependent handlers see the scanned value.
                        baseField.OnValueChanged();
                        break;
                    }
                    else
                    {
                        Log.Debug("EditPresenter - GlobalScan Label=" + baseField.Label);
                    }
                }
            }

        }

        /// <summary>
        /// Searches local Realm storage first, through a fresh instance rather than m_Realm. A
        /// server fetch is made only when the asset is missing and the app is online; offline and
        /// missing gives null.
        /// </summary>
        public async Task<Asset> ActionSearchAsset(string _EntityCode)
        {
            Log.Debug("EditPresenter ActionSearchAsset  _EntityCode: " + _EntityCode + " ");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            Asset asset = realm.Find<Asset>(_EntityCode);

            if (asset == null && ApplicationState.IsOnline)
            {
                asset = await SyncManager.Instance.FetchMiniAsset(_EntityCode);
            }

            return asset;
        }

        /// <summary>
        /// Local lookup only, with no server fallback; it returns null when the code is unknown and
        /// completes without awaiting anything.
        /// </summary>
        public async Task<WorkOrderActions> ActionSearchWorkOrderAction(string _EntityCode)
        {
            Log.Debug("EditPresenter ActionSearchWorkOrderAction  ");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var workOrderActions = realm.Find<WorkOrderActions>(_EntityCode);

            return workOrderActions;

        }

        /// <summary>
        /// Local lookup only, like the work order version; it returns null when the code is
        /// unknown.
        /// </summary>
        public async Task<ProblemActions> ActionSearchProblemAction(string _EntityCode)
        {
            Log.Debug("EditPresenter ActionSearchProblemAction  ");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var problemActions = realm.Find<ProblemActions>(_EntityCode);

            return problemActions;

        }

        /// <summary>
        /// The no-action field is always removed, but an action field is added only when
        /// _ActionCode is non-empty. The view is refreshed either way.
        /// </summary>
        public void ActionPopulateActionItem(string _EngineerCode, string _ActionDateTime, string _ActionCode, string _ActionDescription)
        {
            Log.Debug("EditPresenter ActionPopulateActionItem  ");
            RemoveNoActionField();

            // The parse result is ignored. Unparsable text leaves actionOffset at
            // default(DateTimeOffset), which is DateTimeOffset.MinValue, and that value is passed
            // on.
            DateTimeOffset.TryParse(_ActionDateTime, out DateTimeOffset actionOffset);

            if (!String.IsNullOrEmpty(_ActionCode))
            {
                AddActionField(_EngineerCode, actionOffset, _ActionCode, _ActionDescription);

            }


            m_View.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the first AssetTypes record with an exactly equal Code, or null for an empty
        /// code or no match.
        /// </summary>
        private PelleRel.Common.LocalModel.AssetTypes GetAssetType(string code)
        {
            Log.Debug("EditPresenter GetAssetType  ");
            if (String.IsNullOrEmpty(code))
                return null;

            var entityType = m_Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == code);

            return entityType;
        }

        /// <summary>
        /// Same lookup as GetAssetType, against Products.
        /// </summary>
        private PelleRel.Common.LocalModel.Products GetProduct(string code)
        {
            Log.Debug("EditPresenter GetProduct  ");
            if (String.IsNullOrEmpty(code))
                return null;

            var entityType = m_Realm.All<Products>().FirstOrDefault(x => x.Code == code);

            return entityType;
        }

        /// <summary>
        /// Selects the asset type only when the field is still empty, so a user's choice is never
        /// replaced. The view refreshes only when something was selected.
        /// </summary>
        private void ChangeAssetTypeSelection(string _Code)
        {
            Log.Debug("EditPresenter ChangeAssetTypeSelection  ");
            if (String.IsNullOrEmpty(_Code))
                return;

            var control = DetailSet.PresentationFields.Find(q => q.FieldId == "AssetTypeCode") as SelectableEntityPresentationField;

            if (control != null && string.IsNullOrEmpty(control.DisplayValue))
            {
                control.SelectItem(_Code, true);

                m_View.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Same rule as the asset type variant: the StockTypeCode field is filled only while empty.
        /// </summary>
        private void ChangeStockTypeSelection(string _Code)
        {
            Log.Debug("EditPresenter ChangeStockTypeSelection  ");
            if (String.IsNullOrEmpty(_Code))
                return;

            var control = DetailSet.PresentationFields.Find(q => q.FieldId == "StockTypeCode") as SelectableEntityPresentationField;

            if (control != null && string.IsNullOrEmpty(control.DisplayValue))
            {
                control.SelectItem(_Code, true);

                m_View.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Unlike the asset and stock variants, this one has no empty-code or empty-field guard, so
        /// it always selects _Code and replaces any current choice when the field exists.
        /// </summary>
        private void ChangeProblemClassSelection(string _Code, string _Name)
        {
            Log.Debug("EditPresenter ChangeProblemClassSelection  ");
            var problemClassField = DetailSet.PresentationFields.Find(q => q.FieldId == "ProblemClassCode") as ListableEntityPresentationField<ProblemPresetClasses>;

            if (problemClassField != null)
            {
                problemClassField.SelectItem(_Code);

                m_View.NotifyDataSetChanged();
            }


        }
    }
}
