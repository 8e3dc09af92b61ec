/*
 * Builds the asset edit screen from stored field configurations and keeps it in step as the user
 * edits. The asset is loaded by code, or a blank one is used, and each configuration is turned
 * into a presentation field in its configured order. User permissions decide whether a field is
 * added and whether it is read-only. Preset answers, the more-text field and attachment fields are
 * added after the detail fields. The event handlers respond to edits: a scanned barcode fills the
 * current field, a product choice drives the type selection, an asset type choice rebuilds the
 * preset fields, and RFID and attachment actions are passed to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using GalmeVio;
using BRARENEX.MobileBase.PresentationFields;
using BRARENEX.MobileBase.Interface;
using System.IO;
using BRARENEX.MobileBase.RFID;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using Realms;
using Location = Xamarin.Essentials.Location;
using Xamarin.Essentials;
using Log = PelleRel.Common.Diagnostics.Log;
using Entities = GalmeVio.G.Entities;
namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        #region Private Functions

        /// <summary>
        /// Fills DetailSet, PresetSet and AttachmentSet from m_Realm for the entity in
        /// m_EntityCode. It reads OperationMode throughout, so that mode must be set before this
        /// runs. Fields are appended to the sets as they are built.
        /// </summary>
        protected void InitialiseAssetFields()
        {
            Log.Debug("EditPresenter InitialiseAssetFields");
         
            // Find returns null when no asset has this code, for example while creating one. A
            // blank Asset then stands in, so every later read of asset properties returns defaults
            // and never dereferences null.
            var asset = m_Realm.Find<Asset>(m_EntityCode) ?? new Asset();
            m_EntityDescription = asset.Description;
            // Sorting by Order makes the detail fields appear in the configured sequence, because
            // they are added to DetailSet one at a time inside this loop.
            var fieldConfigs = m_Realm.All<AssetFieldConfig>().OrderBy(f => f.Order);
            foreach (var fieldConfig in fieldConfigs)
            {
                // The field stays null when the configuration is hidden in this mode, when a
                // permission check fails, or when no case matches the id. The null check after the
                // switch then skips that configuration.
                BasePresentationField field = null;
                // Create mode uses DisplayOnNew and every other mode uses DisplayOnEdit. For
                // example, a configuration with DisplayOnNew true and DisplayOnEdit false appears
                // only when a new asset is being created.
                if ((OperationMode == Constants.OperationMode.Create && fieldConfig.DisplayOnNew) || (OperationMode != Constants.OperationMode.Create && fieldConfig.DisplayOnEdit))
                {
                    switch (fieldConfig.Id)
                    {
                        case AssetFieldConfig.Ids.barcode:
                            var barcode = new SimplePresentationField(asset.Barcode, null);
                            barcode.ShowBarcode = MobileBase.ShowBarcode.Yes;
                            // A long press on the barcode field starts the replace-barcode prompt
                            // in FieldOnLongPressPerformed.
                            barcode.LongPressPerformed += FieldOnLongPressPerformed;
                            field = barcode;
                            break;

                        case AssetFieldConfig.Ids.product:
                            // Without product permission no field is created, so the product field
                            // is left out entirely. Having the permission but not the change right
                            // still shows the field, read-only.
                            if (ApplicationState.UserSecurity.IsAllowedProduct)
                            {
                                var product = new SelectableEntityPresentationField<Products>(Configuration.GetRealmConfiguration(), asset.ProductCode, false);
                                product.EntityType = Entities.Products.ToString();
                                product.PickerSelected += PickerSelected;
                                // Choosing a product updates the matching type field through
                                // ProductField_ValueChanged.
                                product.ValueChanged += ProductField_ValueChanged;
                                // Suggestions come from SyncManager and are filtered by the text
                                // the user has typed so far.
                                product.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Products>(_Value, Entities.Products);
                                field = product;

                                if (!ApplicationState.UserSecurity.IsAllowChangeAssetProduct)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.assettype:
                            Log.Debug("EditPresenter InitialiseAssetFields assettype field  ");
                            Log.Debug($"EditPresenter InitialiseAssetFields assettype field AssetTypeCode={asset?.AssetTypeCode}");
                            var assetType = new SelectableEntityPresentationField<AssetTypes>(Configuration.GetRealmConfiguration(), asset.AssetTypeCode, false);
                            assetType.EntityType = Entities.AssetTypes.ToString();
                            assetType.PickerSelected += PickerSelected;
                            // Changing the asset type rebuilds the preset fields for the new
                            // type's preset class.
                            assetType.ValueChanged += AssetTypeField_ValueChanged;
                            assetType.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<AssetTypes>(_Value, Entities.AssetTypes);
                            field = assetType;
                            Log.Debug($"{nameof(EditPresenter)} {nameof(InitialiseAssetFields)} assettype field IsAllowChangeAssetType ={ApplicationState.UserSecurity.IsAllowChangeAssetType} ");
                            // Only this branch logs the permission value and the switch to
                            // read-only.
                            if (!ApplicationState.UserSecurity.IsAllowChangeAssetType)
                            {
                                Log.Debug("EditPresenter InitialiseAssetFields making assettype field readonly");
                                field.ReadOnly = true;
                            }

                            break;

                        case AssetFieldConfig.Ids.description:
                            field = new SimplePresentationField(asset.Description, null);
                            break;

                        case AssetFieldConfig.Ids.serialnumber:
                            var serialNumber = new SimplePresentationField(asset.SerialNumber, null);
                            serialNumber.ShowBarcode = MobileBase.ShowBarcode.Yes;
                            field = serialNumber;
                            break;

                        case AssetFieldConfig.Ids.location:
                            if (ApplicationState.UserSecurity.IsAllowedLocations)
                            {
                                // The location and deflocation cases differ only in the code they
                                // start from: LocationCode here, DefLocationCode below. Both use
                                // the same view and change permissions.
                                var location = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), asset.LocationCode, false);
                                location.EntityType = Entities.Locations.ToString();
                                location.PickerSelected += PickerSelected;
                                location.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Locations);
                                field = location;
                                if (!ApplicationState.UserSecurity.IsAllowChangeLocation)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.deflocation:
                            if (ApplicationState.UserSecurity.IsAllowedLocations)
                            {
                                var location = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), asset.DefLocationCode, false);
                                location.EntityType = Entities.Locations.ToString();
                                location.PickerSelected += PickerSelected;
                                location.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Locations);
                                field = location;
                                if (!ApplicationState.UserSecurity.IsAllowChangeLocation)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.person:
                            if (ApplicationState.UserSecurity.IsAllowedPeople)
                            {
                                // The person and defperson cases follow the same pattern, starting
                                // from PersonCode and DefPersonCode, under the same people
                                // permissions.
                                var person = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), asset.PersonCode, false);
                                person.EntityType = Entities.People.ToString();
                                person.PickerSelected += PickerSelected;
                                person.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.People);
                                field = person;
                                if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.defperson:
                            if (ApplicationState.UserSecurity.IsAllowedPeople)
                            {
                                var person = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), asset.DefPersonCode, false);
                                person.EntityType = Entities.People.ToString();
                                person.PickerSelected += PickerSelected;
                                person.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.People);
                                field = person;
                                if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.costcentrename:
                            if (ApplicationState.UserSecurity.IsAllowedCostCentres)
                            {
                                var costCentre = new SelectableEntityPresentationField<CostCentres>(Configuration.GetRealmConfiguration(), asset.CostCentreCode, false);
                                costCentre.EntityType = Entities.CostCentres.ToString();
                                costCentre.PickerSelected += PickerSelected;
                                costCentre.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<CostCentres>(_Value, Entities.CostCentres);
                                field = costCentre;
                                if (!ApplicationState.UserSecurity.IsAllowChangeCostCentre)
                                {
                                    field.ReadOnly = true;
                                }
                            }

                            break;

                        case AssetFieldConfig.Ids.condition:
                            // Condition has no permission gate, so it always appears when its
                            // configuration is visible.
                            field = new ListableEntityPresentationField<Conditions>(Configuration.GetRealmConfiguration(), asset.ConditionCode);
                            break;

                        case AssetFieldConfig.Ids.status:
                            // An empty status falls back to the status whose Order is 1. If no
                            // such status exists, it falls back to an empty string, which keeps
                            // the later Equals calls from running on null.
                            var statusCode = asset.StatusCode;
                            if (string.IsNullOrEmpty(statusCode))
                            {
                                statusCode = m_Realm.All<AssetStatus>().FirstOrDefault(s => s.Order == 1)?.Code ?? string.Empty;
                            }

                            field = new ListableEntityPresentationField<AssetStatus>(Configuration.GetRealmConfiguration(), statusCode);

                            // An asset that is not disposed must have a status, and the disposed
                            // status is filtered out of its choices, so it cannot be disposed from
                            // this field. For example, with DisposedAssetStatusCode "D" and status
                            // "A", the field is mandatory and offers every status except "D".
                            if (field is ListableEntityPresentationField<AssetStatus> statusField && !statusCode.Equals(ApplicationState.UserSecurity.DisposedAssetStatusCode))
                            {
                                statusField.IsMandatory = true;
                                statusField.Filter = _Status => !_Status.Code.Equals(ApplicationState.UserSecurity.DisposedAssetStatusCode);
                            }

                            // A disposed asset gets a read-only status field, with no mandatory
                            // flag and no filter, so its status cannot be changed back here.
                            field.ReadOnly = statusCode.Equals(ApplicationState.UserSecurity.DisposedAssetStatusCode);
                            break;

                        case AssetFieldConfig.Ids.rfid:
                            // The RFID field is added only when an RFID listener is configured.
                            // With the setting rfidListener_none, the field is skipped even if its
                            // configuration is visible.
                            if (AppSettings.Instance.RfidListener != "rfidListener_none")
                            {
                                // When IsRFIDASCII is set, the displayed value is the ASCII form
                                // of the stored RFID, while the raw RFID is passed as the second
                                // argument in both cases.
                                field = new SimplePresentationField(asset.IsRFIDASCII ? asset.RFID.ToAscii() : asset.RFID, asset.RFID);
                                field.RfidCaptureSelected += Field_RfidCaptureSelected;
                                field.RfidLocateSelected += Field_RfidLocateSelected;
                            }
                            break;

                        case AssetFieldConfig.Ids.userkey1:
                            field = new SimplePresentationField(asset.UserKey1, null);
                            break;

                        case AssetFieldConfig.Ids.userkey2:
                            field = new SimplePresentationField(asset.UserKey2, null);
                            break;

                        case AssetFieldConfig.Ids.userdate1:
                            // Date fields start empty and receive a value only when a date is
                            // stored. Only the Date part is kept, so any time of day is dropped.
                            field = new SimplePresentationField();
                            if (asset.UserDate1 != null)
                            {
                                ((SimplePresentationField)field).SetDateValue(asset.UserDate1.Value.Date);
                            }

                            break;

                        case AssetFieldConfig.Ids.userdate2:
                            field = new SimplePresentationField();

                            if (asset.UserDate2 != null)
                            {
                                ((SimplePresentationField)field).SetDateValue(asset.UserDate2.Value.Date);
                            }

                            break;

                        case AssetFieldConfig.Ids.latitude:
                            var latitude = asset.Latitude;
                            // A new asset takes its latitude from the current device location in
                            // m_Location, or 0 when no location is known. An existing asset shows
                            // its stored value.
                            if (OperationMode == Constants.OperationMode.Create)
                            {
                                latitude = m_Location?.Latitude ?? 0;
                            }

                            field = new SimplePresentationField(latitude.ToString(), null);
                            break;

                        case AssetFieldConfig.Ids.longitute:
                            var longitude = asset.Longitude;
                            // Longitude follows the same rule as latitude: the device location on
                            // create, 0 without one, and the stored value otherwise.
                            if (OperationMode == Constants.OperationMode.Create)
                            {
                                longitude = m_Location?.Longitude ?? 0;
                            }

                            field = new SimplePresentationField(longitude.ToString(), null);
                            break;
                    }
                }

                if (field != null)
                {
                    // Shared properties from the configuration are applied first, then the label
                    // is looked up by the numeric configuration id.
                    SetFieldProperties(field, fieldConfig);
                    field.Label = Labeller.Get<AssetFieldConfig>((int)fieldConfig.Id);
                    // A user-defined field whose label still equals the configuration's
                    // DefaultLabel is only logged and never added. This keeps unlabelled user keys
                    // and dates off the screen; for example, userkey1 still labelled with its
                    // default is hidden.
                    if (IsUserDefinedField(field.FieldId) && !string.IsNullOrEmpty(field.Label) && field.Label.Equals(fieldConfig.DefaultLabel))
                    {
                        Log.Debug($"{nameof(EditPresenter)} {nameof(InitialiseAssetFields)} *** Blocking*** FieldId={field.FieldId} Label={field.Label} ");
                    }
                    else
                    {
                        DetailSet.PresentationFields.Add(field);
                    }
                }
            }

            // Preset fields are built only for existing assets. For a new asset they come later,
            // when an asset type is chosen and AssetTypeField_ValueChanged creates the defaults.
            if (OperationMode != Constants.OperationMode.Create)
            {
                //Global Presets
                var globalPresetClass = m_Realm.All<AssetPresetClasses>().FirstOrDefault(q => q.IsGlobal);
                // The first global preset class, if there is one, is added before the asset's own
                // preset class, so global answers come first in PresetSet.
                if (globalPresetClass != null)
                {
                    PresetSet.PresentationFields.AddRange(CreatePresetFields(globalPresetClass, asset.GlobalPresetAnswers));
                }

                AssetPresetClasses presetClass = m_Realm.Find<AssetPresetClasses>(asset.PresetsCode);
                PresetSet.PresentationFields.AddRange(CreatePresetFields(presetClass, asset.PresetAnswers));
            }

            // The more-text field is always added, in every mode. After it comes one attachment
            // field per stored file, in the order of asset.Files.
            AddMoreTextField(asset.MoreText);
            foreach (var fileField in asset.Files)
            {
                AddAttachmentField(fileField.FileName, fileField.FileSize, fileField.FileUri, fileField.FileCode);
            }

            // The no-attachments placeholder is shown only for an existing asset with no files. In
            // every other case any placeholder is removed, so it never sits next to real
            // attachments or appears on a new asset.
            if (!asset.Files.Any() && OperationMode != Constants.OperationMode.Create)
            {
                AddNoAttachmentField();
            }
            else
            {
                RemoveNoAttachmentField();
            }
        }

        /// <summary>
        /// Puts a scanned barcode into the field that requested it. Only a selectable entity field
        /// can report a miss. Simple, list and unmatched fields leave found at true, so they always
        /// play the success sound.
        /// </summary>
        public void ActionProcessScannedBarcode(string _Barcode, BasePresentationField _Field)
        {
            Log.Debug($"{nameof(EditPresenter)} {nameof(ActionProcessScannedBarcode)} Barcode = {_Barcode} Field = {_Field.Label}");
            var found = true;
            switch (_Field)
            {
                case SimplePresentationField simple:
                    simple.UpdateDisplayValue(_Barcode);
                    break;

                case SelectableEntityPresentationField select:
                    // SelectItemByBarcode returns false when no entity matches the barcode. That
                    // shows a not-found snack bar before the failure sound.
                    found = select.SelectItemByBarcode(_Barcode, true);
                    break;

                case ListPresentationField list:
                    list.SelectItem(_Barcode);
                    break;
            }

            if (!found)
            {
                m_View.ShowSnackBar(_Barcode + " not found");
            }

            // The sound plays on every scan, with found choosing which sound, after any snack bar
            // has been shown.
            m_View.PlaySound(found);
        }

        /// <summary>
        /// This is an async void event handler, so the dialog is awaited without blocking the
        /// long-press event. A build number below 919 only logs a message and never shows the
        /// prompt.
        /// </summary>
        private async void FieldOnLongPressPerformed(object _Sender, EventArgs _E)
        {
            Log.Debug("EditPresenter FieldOnLongPressPerformed");
            if (AppSettings.Instance.ServerBuildNumber >= 919) // Version 9.1.9
            {
                var answer = await m_View.NotifyShowDialogAsync("Replace Barcode", "Are you sure you would like to replace the barcode?", "Yes", "No");
                if (answer)
                {
                    // The barcode is replaced only when the user confirms with Yes. Choosing No
                    // does nothing.
                    ActionReplaceBarcode();
                }
            }
            else
            {
                Log.Debug($"Barcode replacement is not available in {ApplicationState.SoftwareProductVersion}.{AppSettings.Instance.ServerBuildNumber}");
            }
        }

        private void Field_RfidLocateSelected(object _Sender, PresentationFieldEventArgs _E)
        {
            // The RFID locate and capture actions are handed straight to the view, along with the
            // field and its position from the event arguments.
            m_View.ActionRfidLocate(_E.Field, _E.Position);
        }

        private void Field_RfidCaptureSelected(object _Sender, PresentationFieldEventArgs _E)
        {
            m_View.ActionRfidCapture(_E.Field, _E.Position);
        }

        private void AssetTypeField_ValueChanged(object _Sender, EventArgs _E)
        {
            // The preset fields are cleared before anything else. Presets from the old type
            // therefore disappear even when the new value is not an entity or its type has an
            // empty code, and in those cases no new presets are added.
            PresetSet.PresentationFields.Clear();
            var field = (BasePresentationField)_Sender;
            if (field.Value is ISelectableEntity entity)
            {
                // GetAssetType is expected to return an object, because its Code is read without a
                // null check. An empty code means no defaults are created.
                var assetType = GetAssetType(entity.Code);
                if (!string.IsNullOrEmpty(assetType.Code))
                {
                    CreateDefaultAssetPresetsForClass(assetType.PresetClassCode);
                }
            }

            // The tabs menu is refreshed on every change, so the preset tab reflects the set that
            // was just cleared or rebuilt.
            m_View.ActionRefreshTabsMenu();
        }

        private void ProductField_ValueChanged(object _Sender, EventArgs _E)
        {
            var field = (BasePresentationField)_Sender;
            if (field.Value is ISelectableEntity entity)
            {
                var product = GetProduct(entity.Code);
                // m_TypeEntities decides the cascade. Assets get the product's asset type, and
                // stock gets its stock type. Any other entity type leaves the selections
                // unchanged.
                switch (m_TypeEntities)
                {
                    case Entities.Asset:
                        // When no product matches, GetProduct's null result passes a null code to
                        // the change method.
                        ChangeAssetTypeSelection(product?.AssetTypeCode);
                        break;

                    case Entities.Stock:
                        ChangeStockTypeSelection(product?.StockTypeCode);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one attachment row to AttachmentSet with the file's name, size, URI and code. All
        /// real attachments share the FieldType and FieldId "FieldType_Attachment", which sets them
        /// apart from the placeholder.
        /// </summary>
        public void AddAttachmentField(string _FileName, int _FileSize, string _FileUri, int _FileCode)
        {

            Log.Debug("EditPresenter AddAttachmentField  ");
            var attachment = new AttachmentPresentationField(_FileName, _FileSize, _FileUri, _FileCode);
            attachment.FieldType = "FieldType_Attachment";
            attachment.FieldId = "FieldType_Attachment";
            // Selecting the attachment in the list is handled by
            // AttachmentField_AttachmentListItemSelected.
            attachment.AttachmentListItemSelected += AttachmentField_AttachmentListItemSelected;
            AttachmentSet.PresentationFields.Add(attachment);
        }

        /// <summary>
        /// Adds the placeholder row with a size of 0, an empty URI and code 0. Its FieldId "NAF" is
        /// how RemoveNoAttachmentField finds it again, and it gets no list-item handler.
        /// </summary>
        public void AddNoAttachmentField()
        {
            Log.Debug("EditPresenter AddNoAttachmentField  ");
            var attachment = new AttachmentPresentationField("No Attachments", 0, string.Empty, 0);
            attachment.FieldType = "FieldType_Attachment";
            attachment.FieldId = "NAF";
            AttachmentSet.PresentationFields.Add(attachment);
        }

        public void RemoveNoAttachmentField()
        {
            Log.Debug("EditPresenter RemoveNoAttachmentField  ");
            // Only the first field with FieldId "NAF" is found and removed. When there is none,
            // the set is left unchanged.
            var noAttachmentField = AttachmentSet.PresentationFields.FirstOrDefault(a => a.FieldId.Equals("NAF"));
            if (noAttachmentField != null)
            {
                AttachmentSet.PresentationFields.Remove(noAttachmentField);
            }
        }
        #endregion
    }
}
