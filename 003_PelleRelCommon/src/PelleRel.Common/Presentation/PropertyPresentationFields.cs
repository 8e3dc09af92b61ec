/*
 * Keeps one shared list of three selectable-entity fields (location, person, cost centre) and
 * fills them from the current user's AuditProperties record in Realm. GetFields creates the list
 * when needed, copies the stored codes and apply flags onto the fields, then switches off any
 * field the user's security flags forbid. The three Update methods write a new code and its apply
 * flag to the record, copy them onto the matching field and raise OnFieldsChanged. These methods
 * use the field objects that InitialiseFields creates, so GetFields must have run at least once
 * before them. Events from each field are raised again as static events that carry the field's
 * position in the list.
 */
using System;
using System.Collections.Generic;
using BRARENEX.MobileBase.PresentationFields;
using static GalmeVio.G;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using Realms;
using ZXing.Mobile;

namespace PelleRel.Common.Presentation
{
    public static class PropertyPresentationFields
    {
        private static List<FoundationPresentationField> m_PropertyFields;

        private static SelectableEntityPresentationField<Locations> m_LocationField;
        private static SelectableEntityPresentationField<People> m_PersonField;
        private static SelectableEntityPresentationField<CostCentres> m_CostCentreField;

        public static event EventHandler OnFieldsChanged;
        public static event EventHandler<int> OnFieldValueChangeAt;
        public static event EventHandler<int> OnFieldHighlightChangeAt;
        public static event EventHandler<int> OnFieldCheckboxChangeAt;
        public static event EventHandler<PickerSelectedEventArgs> OnFieldPickerSelectedAt;

        public static List<FoundationPresentationField> GetFields()
        {
            Log.Debug($"{nameof(PropertyPresentationFields)} - ctor");

            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            AuditProperties auditProperties = l_Realm.Find<AuditProperties>(ApplicationState.UserID);

            // The list is also rebuilt when the user has no stored record. New field objects
            // replace the old ones. PopulateFields then returns early, so the new fields keep
            // their construction defaults instead of values left from an earlier call.
            if (auditProperties == null || m_PropertyFields == null)
            {
                InitialiseFields();
            }

            // Permissions are applied after the stored values on purpose. A stored Apply flag of
            // true could otherwise check again a field the user is not allowed to use.
            PopulateFields(auditProperties);
            UpdateFieldsBasedOnPermissions();
            
            return m_PropertyFields;
        }

        public static void UpdateLocationPropertyAndNotifyFieldChanged(string _NewLocationCode)
        {
            Log.Debug($"PropertyPresentationFields UpdateLocationPropertyAndNotifyFieldChanged New Location {_NewLocationCode}");

            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Find looks up by primary key, here the user ID. When no record exists, a new
            // unmanaged object with that key is created, and Add with update true at the commit
            // step inserts it or overwrites an existing row with the same key.
            AuditProperties auditProperties = l_Realm.Find<AuditProperties>(ApplicationState.UserID) ?? new AuditProperties(ApplicationState.UserID);

            // A null or empty code turns the apply flag off. For example, "" stores ApplyLocation
            // false and LocationCode "", while "L01" stores true and "L01".
            bool l_Checked = !string.IsNullOrEmpty(_NewLocationCode);

            // Changes to an object Realm already manages must happen inside a write transaction.
            // For a newly created object they are plain assignments until Add attaches it.
            using (Transaction transaction = l_Realm.BeginWrite())
            {
                auditProperties.ApplyLocation = l_Checked;
                auditProperties.LocationCode = _NewLocationCode;
                
                l_Realm.Add(auditProperties, true);

                transaction.Commit();
            }

            // The committed values are copied onto the existing field, so the display matches the
            // store without another GetFields call.
            m_LocationField.Checked = l_Checked;
            m_LocationField.SelectItem(_NewLocationCode, false);

            // The sender is null because the class is static. Listeners must re-read the fields
            // rather than rely on the sender.
            OnFieldsChanged?.Invoke(null, EventArgs.Empty);
        }

        public static void UpdatePersonPropertyAndNotifyFieldChanged(string _NewPersonCode)
        {
            Log.Debug($"PropertyPresentationFields UpdatePersonPropertyAndNotifyFieldChanged New Person {_NewPersonCode}");

            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Same steps as the location update, applied to the person code and ApplyPerson.
            AuditProperties auditProperties = l_Realm.Find<AuditProperties>(ApplicationState.UserID) ?? new AuditProperties(ApplicationState.UserID);

            bool l_Checked = !string.IsNullOrEmpty(_NewPersonCode);

            using (Transaction transaction = l_Realm.BeginWrite())
            {
                auditProperties.ApplyPerson = l_Checked;
                auditProperties.PersonCode = _NewPersonCode;

                l_Realm.Add(auditProperties, true);

                transaction.Commit();
            }

            m_PersonField.Checked = l_Checked;
            m_PersonField.SelectItem(_NewPersonCode, false);

            OnFieldsChanged?.Invoke(null, EventArgs.Empty);
        }

        public static void UpdateCostCentrePropertyAndNotifyFieldChanged(string _NewCostCentreCode)
        {
            Log.Debug($"PropertyPresentationFields UpdateCostCentrePropertyAndNotifyFieldChanged New Cost Centre {_NewCostCentreCode}");

            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Same steps as the location update, applied to the cost centre code and
            // ApplyCostCentre.
            AuditProperties auditProperties = l_Realm.Find<AuditProperties>(ApplicationState.UserID) ?? new AuditProperties(ApplicationState.UserID);

            bool l_Checked = !string.IsNullOrEmpty(_NewCostCentreCode);

            using (Transaction transaction = l_Realm.BeginWrite())
            {
                auditProperties.ApplyCostCentre = l_Checked;
                auditProperties.CostCentreCode = _NewCostCentreCode;

                l_Realm.Add(auditProperties, true);

                transaction.Commit();
            }

            m_CostCentreField.Checked = l_Checked;
            m_CostCentreField.SelectItem(_NewCostCentreCode, false);

            OnFieldsChanged?.Invoke(null, EventArgs.Empty);
        }

        public static void ClearFields()
        {
            // Only the list reference is dropped. The three field variables still point to the old
            // objects until the next GetFields call rebuilds everything through InitialiseFields.
            m_PropertyFields = null;
        }

        private static void InitialiseFields()
        {
            // Each field is added in a fixed order: Location, Person, Cost Centre. That order sets
            // the indexes 0, 1 and 2 that the *At events report. Every field subscribes the same
            // five handlers.
            Log.Debug($"{nameof(PropertyPresentationFields)} {nameof(InitialiseFields)}");

            // Initialise
            m_PropertyFields = new List<FoundationPresentationField>();

            // Get realm instance
            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            // Locations
            m_LocationField = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration())
            {
                FieldId = "LocationCode",
                FieldType = "FieldType_SelectableEntity",
                EntityType = Entities.Location.ToString(),
                Label = "Location",
                IsCheckable = true,
                IsPinnable = false
            };
            m_LocationField.CheckboxChanged += FieldCheckboxChanged;
            m_LocationField.ValueChanged += FieldValueChanged;
            m_LocationField.HighlightChanged += FieldHighlightChanged;
            m_LocationField.PickerSelected += FieldPickerSelected;
            m_LocationField.BarcodeCaptured += FieldOnBarcodeCaptured;
            // The suggestion callback ignores the field argument. It asks SyncManager for entities
            // of this kind filtered by the typed value.
            m_LocationField.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Location);
            m_PropertyFields.Add(m_LocationField);

            // People
            m_PersonField = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration())
            {
                FieldId = "PersonCode",
                FieldType = "FieldType_SelectableEntity",
                EntityType = Entities.Person.ToString(),
                Label = "Person",
                IsCheckable = true,
                IsPinnable = false,
            };
            m_PersonField.CheckboxChanged += FieldCheckboxChanged;
            m_PersonField.ValueChanged += FieldValueChanged;
            m_PersonField.HighlightChanged += FieldHighlightChanged;
            m_PersonField.PickerSelected += FieldPickerSelected;
            m_PersonField.BarcodeCaptured += FieldOnBarcodeCaptured;
            // Same suggestion lookup as for locations, limited to People entities.
            m_PersonField.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.Person);
            m_PropertyFields.Add(m_PersonField);

            // Cost Centres
            m_CostCentreField = new SelectableEntityPresentationField<CostCentres>(Configuration.GetRealmConfiguration())
            {
                FieldId = "CostCentreCode",
                FieldType = "FieldType_SelectableEntity",
                EntityType = Entities.CostCentre.ToString(),
                Label = "Cost Centre",
                IsCheckable = true,
                IsPinnable = false,
            };
            m_CostCentreField.CheckboxChanged += FieldCheckboxChanged;
            m_CostCentreField.ValueChanged += FieldValueChanged;
            m_CostCentreField.HighlightChanged += FieldHighlightChanged;
            m_CostCentreField.PickerSelected += FieldPickerSelected;
            m_CostCentreField.BarcodeCaptured += FieldOnBarcodeCaptured;
            // Same suggestion lookup as for locations, limited to CostCentres entities.
            m_CostCentreField.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<CostCentres>(_Value, Entities.CostCentre);
            m_PropertyFields.Add(m_CostCentreField);
        }

        /// <summary>
        /// Fields are only ever turned off here: a missing permission clears Checked and Enabled.
        /// Allowed fields keep whatever Checked value PopulateFields gave them.
        /// </summary>
        private static void UpdateFieldsBasedOnPermissions()
        {
            // determine Location field's checked/enabled state
            if (!ApplicationState.UserSecurity.IsAllowedLocations)
            {
                m_LocationField.Checked = false;
                m_LocationField.Enabled = false;
            }
            
            // determine Persons field's checked/enabled state
            if (!ApplicationState.UserSecurity.IsAllowedPeople)
            {
                m_PersonField.Checked = false;
                m_PersonField.Enabled = false;
            }

            // determine Cost Centres field's checked/enabled state
            if (!ApplicationState.UserSecurity.IsAllowedCostCentres)
            {
                m_CostCentreField.Checked = false;
                m_CostCentreField.Enabled = false;
            }
        }

        /// <summary>
        /// Scanned barcodes go through the public ActionProcessScannedBarcode, which other code can
        /// also call directly for any presentation field.
        /// </summary>
        private static void FieldOnBarcodeCaptured(object _Sender, BarcodeCapturedEventArgs _E)
        {
            Log.Debug($"AuditPropertiesPresenter FieldOnBarcodeCaptured Field = {_E.Field.Label}");

            ActionProcessScannedBarcode(_E.Barcode, _E.Field);
        }

        public static void ActionProcessScannedBarcode(string _Barcode, BasePresentationField _Field)
        {
            Log.Debug($"AuditPropertiesPresenter ActionProcessScannedBarcode Barcode = {_Barcode} Field = {_Field.Label}");

            // The action depends on the field's runtime type. A simple field shows the raw
            // barcode, a selectable-entity field looks the entity up by barcode, and a list field
            // selects the matching item. Any other field type is left unchanged.
            if (_Field is SimplePresentationField simple)
            {
                simple.UpdateDisplayValue(_Barcode);
            }
            else if (_Field is SelectableEntityPresentationField selectableEntity)
            {
                 selectableEntity.SelectItemByBarcode(_Barcode, true);
            }
            else if (_Field is ListPresentationField list)
            {
                list.SelectItem(_Barcode);
            }
        }

        private static void PopulateFields(AuditProperties _AuditProperties)
        {
            Log.Debug($"PropertyPresentationFields PopulateFields");

            // With no stored record, the fields keep their current selections and checkboxes.
            if (_AuditProperties == null)
            {
                return;
            }

            // update corresponding fields
            if (m_LocationField != null)
            {
                // A null stored code is passed as an empty string, so the field is given a cleared
                // selection instead of null.
                m_LocationField.SelectItem(_AuditProperties.LocationCode ?? string.Empty, false);
                m_LocationField.Checked = _AuditProperties.ApplyLocation;
            }

            if (m_PersonField != null)
            {
                m_PersonField.SelectItem(_AuditProperties.PersonCode ?? string.Empty, false);
                m_PersonField.Checked = _AuditProperties.ApplyPerson;
            }

            if (m_CostCentreField != null)
            {
                m_CostCentreField.SelectItem(_AuditProperties.CostCentreCode ?? string.Empty, false);
                m_CostCentreField.Checked = _AuditProperties.ApplyCostCentre;
            }
        }

        private static void FieldValueChanged(object _Sender, EventArgs _E)
        {
            Log.Debug($"{nameof(PropertyPresentationFields)} {nameof(FieldValueChanged)}");

            // The sender is assumed to be a presentation field. IndexOf gives 0 to 2 for the
            // current fields, or -1 if the sender is no longer in the list after a rebuild.
            var l_Field = (BasePresentationField)_Sender;
            int l_FieldIndex = m_PropertyFields.IndexOf(l_Field);

            OnFieldValueChangeAt?.Invoke(_Sender, l_FieldIndex);
        }

        private static void FieldHighlightChanged(object _Sender, EventArgs _E)
        {
            Log.Debug($"{nameof(PropertyPresentationFields)} {nameof(FieldHighlightChanged)}");

            var l_Field = (BasePresentationField)_Sender;
            // Same index lookup as for value changes, used for highlight changes.
            int l_FieldIndex = m_PropertyFields.IndexOf(l_Field);

            OnFieldHighlightChangeAt?.Invoke(_Sender, l_FieldIndex);
        }

        private static void FieldCheckboxChanged(object _Sender, EventArgs _E)
        {
            Log.Debug($"{nameof(PropertyPresentationFields)} {nameof(FieldCheckboxChanged)}");

            var l_Field = (BasePresentationField)_Sender;
            // Same index lookup as for value changes, used for checkbox changes.
            int l_FieldIndex = m_PropertyFields.IndexOf(l_Field);

            OnFieldCheckboxChangeAt?.Invoke(_Sender, l_FieldIndex);
        }

        private static void FieldPickerSelected(object _Sender, PickerSelectedEventArgs _PickerE)
        {
            Log.Debug($"{nameof(PropertyPresentationFields)} {nameof(FieldPickerSelected)}");

            // Picker selections are passed on with their original event args and no index.
            // Listeners identify the field from the args or the sender.
            OnFieldPickerSelectedAt?.Invoke(_Sender, _PickerE);
        }

        /// <summary>
        /// The property pattern returns false when the field has not been created yet as well as
        /// when it is unchecked.
        /// </summary>
        public static bool IsLocationChecked => m_LocationField is { Checked: true };

        public static bool IsPersonChecked => m_PersonField is { Checked: true };

        public static bool IsCostCentreChecked => m_CostCentreField is { Checked: true };
    }
}
