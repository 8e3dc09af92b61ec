/*
 * Edits and saves the current user's audit settings: whether to apply a location, a person and a
 * cost centre, and which code to use for each. The field list comes from the shared static
 * PropertyPresentationFields, and that class's static field events are forwarded to the view as
 * index-based notifications. The constructor subscribes, and both ActionSave and ActionClose
 * unsubscribe before telling the view it has finished: true after a save, false after a close.
 */
using System;
using System.Collections.Generic;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Views;
using Realms;

namespace PelleRel.Common.Presentation
{
    public class AuditPropertiesPresenter
    {
        private readonly IAuditPropertiesView m_View;

        /// <summary>
        /// FieldId values used to find the three fields in PropertyFields. They must match the
        /// FieldId set when PropertyPresentationFields builds the fields, or ActionSave finds
        /// nothing and skips that setting.
        /// </summary>
        private const string c_LocationCode = "LocationCode";
        private const string c_PersonCode = "PersonCode";
        private const string c_CostCentreCode = "CostCentreCode";

        /// <summary>
        /// The same list instance PropertyPresentationFields held at construction time, so the view
        /// and the static handlers work on the same field objects and the event indexes refer to
        /// positions in it.
        /// </summary>
        public List<FoundationPresentationField> PropertyFields { get; }

        public AuditPropertiesPresenter(IAuditPropertiesView _View)
        {
            Log.Debug($"AuditPropertiesPresenter - ctor");

            m_View = _View;

            PropertyFields = PropertyPresentationFields.GetFields();

            // The events are static, so each subscription keeps this presenter reachable and
            // receiving events until the matching unsubscribe. Subscribing twice without
            // unsubscribing attaches every handler twice.
            ActionSubscribeToPropertyFieldEvents();
        }

        public void ActionSubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AuditPropertiesPresenter ActionSubscribeToPropertyFieldEvents");

            SubscribeToPropertyFieldEvents();
        }

        public void ActionUnSubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AuditPropertiesPresenter ActionUnSubscribeToPropertyFieldEvents");

            UnSubscribeToPropertyFieldEvents();
        }

        public void ActionSave()
        {
            Log.Debug($"AuditPropertiesPresenter ActionSave");

            Realm l_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            // Find looks the record up by primary key. A user with no saved settings gets a new
            // unmanaged object, which the Add below inserts.
            AuditProperties auditProperties = l_Realm.Find<AuditProperties>(ApplicationState.UserID) ?? new AuditProperties(ApplicationState.UserID);

            // as yields null when a field is absent or is not a selectable entity field. The
            // matching block below is then skipped, and that part of the stored record is left
            // unchanged.
            SelectableEntityPresentationField l_LocationEntityField = PropertyFields.Find(f => f.FieldId.Equals(c_LocationCode)) as SelectableEntityPresentationField;
            SelectableEntityPresentationField l_PersonEntityField = PropertyFields.Find(f => f.FieldId.Equals(c_PersonCode)) as SelectableEntityPresentationField;
            SelectableEntityPresentationField l_CostCentreEntityField = PropertyFields.Find(f => f.FieldId.Equals(c_CostCentreCode)) as SelectableEntityPresentationField;

            // Properties of a managed Realm object can only be set inside a write transaction, so
            // the assignments sit here. If anything throws before Commit, disposing the
            // transaction discards the changes.
            using (Transaction transaction = l_Realm.BeginWrite())
            {
                if (l_LocationEntityField != null)
                {
                    auditProperties.ApplyLocation = l_LocationEntityField.Checked;
                    auditProperties.LocationCode = l_LocationEntityField.ItemCode;

                    // When the field is checked but has no item code, the code is taken from the
                    // selected entity object instead. For example, with Checked true, an empty
                    // ItemCode and a selected location whose code is L1, L1 is stored; with no
                    // selected object, null is stored.
                    if (string.IsNullOrEmpty(l_LocationEntityField.ItemCode) && auditProperties.ApplyLocation)
                    {
                        Locations location = (Locations)l_LocationEntityField.Value;
                        
                        auditProperties.LocationCode = location?.Code;
                    }
                }

                if (l_PersonEntityField != null)
                {
                    auditProperties.ApplyPerson = l_PersonEntityField.Checked;
                    auditProperties.PersonCode = l_PersonEntityField.ItemCode;

                    if (string.IsNullOrEmpty(l_PersonEntityField.ItemCode) && auditProperties.ApplyPerson)
                    {
                        People person = (People)l_PersonEntityField.Value;
                        
                        auditProperties.PersonCode = person?.Code;
                    }
                }

                if (l_CostCentreEntityField != null)
                {
                    auditProperties.ApplyCostCentre = l_CostCentreEntityField.Checked;
                    auditProperties.CostCentreCode = l_CostCentreEntityField.ItemCode;

                    if (string.IsNullOrEmpty(l_CostCentreEntityField.ItemCode) && auditProperties.ApplyCostCentre)
                    {
                        CostCentres costCentre = (CostCentres)l_CostCentreEntityField.Value;
                        
                        auditProperties.CostCentreCode = costCentre?.Code;
                    }
                }

                // Passing true makes Add update the existing record with the same primary key
                // instead of failing on a duplicate.
                l_Realm.Add(auditProperties, true);

                transaction.Commit();
            }
            
            ActionUnSubscribeToPropertyFieldEvents();

            m_View.NotifyFinished(true);
        }

        public void ActionClose()
        {
            Log.Debug($"AuditPropertiesPresenter ActionClose");

            ActionUnSubscribeToPropertyFieldEvents();

            m_View.NotifyFinished(false);
        }

        private void SubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AuditPropertiesPresenter SubscribeToPropertyFieldEvents");

            PropertyPresentationFields.OnFieldValueChangeAt += PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldPickerSelectedAt += PropertyFieldPickerSelectedAt;
            // A checkbox change raises OnFieldCheckboxChangeAt once but reaches two handlers. The
            // view gets a data-changed notice and then a checkbox-changed notice for the same
            // index.
            PropertyPresentationFields.OnFieldCheckboxChangeAt += PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldCheckboxChangeAt += PropertyFieldsCheckboxChangeAt;
        }

        private void UnSubscribeToPropertyFieldEvents()
        {
            Log.Debug($"AuditPropertiesPresenter UnSubscribeToPropertyFieldEvents");

            PropertyPresentationFields.OnFieldValueChangeAt -= PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldPickerSelectedAt -= PropertyFieldPickerSelectedAt;
            PropertyPresentationFields.OnFieldCheckboxChangeAt -= PropertyFieldsValueChangeAt;
            PropertyPresentationFields.OnFieldCheckboxChangeAt -= PropertyFieldsCheckboxChangeAt;
        }

        private void PropertyFieldsValueChangeAt(object _Sender, int _Index)
        {
            Log.Debug($"{nameof(AuditPropertiesPresenter)} {nameof(PropertyFieldsValueChangeAt)} {_Index}");

            m_View.NotifyDataChangedAt(_Index);
        }

        private void PropertyFieldsCheckboxChangeAt(object _Sender, int _Index)
        {
            Log.Debug($"{nameof(AuditPropertiesPresenter)} {nameof(PropertyFieldsCheckboxChangeAt)} {_Index}");

            m_View.NotifyCheckboxChangedAt(_Index);
        }

        private void PropertyFieldPickerSelectedAt(object _Sender, PickerSelectedEventArgs _SelectedEventArgs)
        {
            Log.Debug($"{nameof(AuditPropertiesPresenter)} {nameof(PropertyFieldPickerSelectedAt)} {_SelectedEventArgs.Field} {_SelectedEventArgs.Position}");

            m_View.NavigateToTreePicker(_SelectedEventArgs.Field, _SelectedEventArgs.Position);
        }

        public string GetButtonText()
        {
            Log.Debug($"AuditPropertiesPresenter GetButtonText");

            const string l_AuditByBarcode = "Audit by Barcode";
            const string l_BeginBulkAudit = "Begin Bulk Audit";

            // Checking any one field switches the label. With none checked the text is Audit by
            // Barcode; with only Person checked it is Begin Bulk Audit. A field that has not been
            // built yet counts as unchecked.
            return (!PropertyPresentationFields.IsLocationChecked &&
                    !PropertyPresentationFields.IsPersonChecked &&
                    !PropertyPresentationFields.IsCostCentreChecked) ? l_AuditByBarcode : l_BeginBulkAudit;
        }
    }
}
