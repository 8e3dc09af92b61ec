/*
 * Runs a stock count and adjustment screen. A scanned barcode is matched either to a location in
 * the user's work group, which becomes the saved location property, or to a stock record, whose
 * description and on-hand quantity at that location fill two field sets. Edits raise value-changed
 * events that all go to FieldOnValueChanged, which recomputes counted quantity, additional
 * quantity and total across both sets and records changed values by field id. Saving validates,
 * stores those values locally as a pending update, then sends it when online or applies it
 * offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.PresentationFields;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using MobileBase;
using Realms;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Keeps one view and one Realm for its whole life and does all UI work through view callbacks,
    /// opening short-lived Realm instances for writes and some lookups.
    /// </summary>
    public class StockManagementPresenter
    {
        readonly IStockManagementView m_View;
        /// <summary>
        /// Opened in the constructor and used to read config, stock, stock types and stock items;
        /// the writes in this class open their own instances instead.
        /// </summary>
        readonly Realm m_Realm;

        public string Title { get { return Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.StockManagement); } }
        /// <summary>
        /// Set in the barcode branch when a stock item matches the current stock and location; a
        /// later scan with no matching item keeps the old value but removes the "Code" entry from
        /// m_UpdatedItems.
        /// </summary>
        public string StockItemCode { get; set; }
        /// <summary>
        /// Holds only the location picker, and only when the properties config has an areacode
        /// entry; its rows are refreshed through NotifyPropertyDataChangedAt rather than the set
        /// notifications.
        /// </summary>
        public List<FoundationPresentationField> PropertyFields { get; }
        /// <summary>
        /// AuditSet holds barcode, description, on-hand and counted quantity, and AdjustmentSet
        /// holds barcode, description, on-hand, additional and total. Fields with the same id in
        /// both sets are separate objects, so each value has to be written to each set.
        /// </summary>
        public PresentationSet AuditSet { get; set; }
        public PresentationSet AdjustmentSet { get; set; }

        /// <summary>
        /// Pending changes keyed by field id, plus "Code" or LocationCode from the barcode branch.
        /// Any entry makes leaving ask for confirmation and makes save send an update; it is
        /// cleared only after a successful online save or an offline update.
        /// </summary>
        readonly Dictionary<string, string> m_UpdatedItems;

        /// <summary>
        /// These ids are matched against FieldId values from the field config and are also the keys
        /// in m_UpdatedItems, so renaming one breaks both the field lookups and the recorded keys.
        /// </summary>
        public const string c_LocationCode = "LocationCode";
        public const string c_Barcode = "Barcode";
        public const string c_Description = "Description";
        public const string c_QuantityOnHand = "QuantityOnHand";
        public const string c_Quantity = "Quantity";
        public const string c_Additional = "Additional";
        public const string c_Total = "Total";

        /// <summary>
        /// Created only for the areacode config entry; PopulatePropertyFields uses it right after
        /// InitialisePropertyFields, so it must exist before that call.
        /// </summary>
        SelectableEntityPresentationField<Locations> LocationField { get; set; }
        /// <summary>
        /// Stays false while fields are built and populated, so value-changed events raised during
        /// setup are ignored by FieldOnValueChanged.
        /// </summary>
        bool m_IsInitialised;

        /// <summary>
        /// Stock code from the last ActionSearch, or empty after a scan that found nothing. The
        /// barcode branch and the saved update both use this code rather than the barcode text.
        /// </summary>
        string m_EntityCode;

        /// <summary>
        /// Current location. It is null until a saved property or a location scan sets it;
        /// ActionSearch skips stock lookups while it is null or empty, and stock items are matched
        /// against it.
        /// </summary>
        public string SourceAreaCode;
        public string SourceAreaType;

        /// <summary>
        /// The collections must exist before InitialiseFields, which fills them and ends by setting
        /// m_IsInitialised.
        /// </summary>
        public StockManagementPresenter(IStockManagementView _View)
        {
            Log.Debug("StockManagementPresenter - ctor");

            m_View = _View;
            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            PropertyFields = new List<FoundationPresentationField>();
            m_UpdatedItems = new Dictionary<string, string>();

            InitialiseFields();
        }

        /// <summary>
        /// Restores the user's saved location from StockManagementProperties. With no saved record
        /// nothing is selected and SourceAreaCode stays null; a null location code selects the
        /// empty string.
        /// </summary>
        void PopulatePropertyFields(StockManagementProperties _StockManagementProperties)
        {
            Log.Debug("StockManagementPresenter PopulatePropertyFields");

            if (_StockManagementProperties is null)
                return;

            var location = _StockManagementProperties.LocationCode ?? string.Empty;
            LocationField.SelectItem(location, false);
            LocationField.Checked = _StockManagementProperties.ApplyLocation;
            SourceAreaCode = location;
            SourceAreaType = LocationField.EntityType;
        }

        void InitialiseFields()
        {
            Log.Debug("StockManagementPresenter - InitialiseFields");

            // Property fields come first because PopulatePropertyFields needs LocationField; the
            // two sets are built after.
            InitialisePropertyFields();
            PopulatePropertyFields(m_Realm.Find<StockManagementProperties>(ApplicationState.UserID));

            // FIRST SET
            if (AuditSet is null)
                AuditSet = new PresentationSet("Audit", false) { SetType = "setTypeAudit" };
            else
                AuditSet.PresentationFields.Clear();

            // SECOND SET
            if (AdjustmentSet is null)
                AdjustmentSet = new PresentationSet("Adjustment", false) { SetType = "setTypeAdjustment" };
            else
                AdjustmentSet.PresentationFields.Clear();

            // Both builders read the same config rows, and the ids each one accepts decide what
            // that set contains.
            InitialiseStockManagementAuditFields();
            InitialiseStockManagementAdjustmentFields();

            // Set last, so that values written during setup neither trigger recomputation nor get
            // recorded as changes.
            m_IsInitialised = true;
        }

        /// <summary>
        /// Builds the audit set from config rows in Order. Ids other than barcode, description,
        /// on-hand and quantity are skipped, and every kept field gets SetFieldProperties,
        /// including the ValueChanged subscription.
        /// </summary>
        void InitialiseStockManagementAuditFields()
        {
            Log.Debug("StockTransferPresenter - InitialiseStockManagementAuditFields");

            var stockManagementFields = m_Realm.All<StockManagementFieldConfig>();

            foreach (var fieldConfig in stockManagementFields.OrderBy(f => f.Order))
            {
                BasePresentationField field = null;

                switch (fieldConfig.Id)
                {
                    case StockManagementFieldConfig.Ids.barcode:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.description:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.quantityonhand:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.quantity:
                        field = new SimplePresentationField();
                        break;
                }

                if (field != null)
                {
                    SetFieldProperties(field, fieldConfig);

                    // The label is looked up by the numeric config id, not by the FieldId string.
                    field.Label = Labeller.Get<StockManagementFieldConfig>((int)fieldConfig.Id);
                    AuditSet.PresentationFields.Add(field);
                }
            }
        }

        /// <summary>
        /// Same as the audit builder but with additional and total in place of quantity. The field
        /// objects are new, so a barcode field here is distinct from the one in AuditSet.
        /// </summary>
        void InitialiseStockManagementAdjustmentFields()
        {
            Log.Debug("StockTransferPresenter - InitialiseStockManagementAdjustmentFields");

            var stockManagementFields = m_Realm.All<StockManagementFieldConfig>();

            foreach (var fieldConfig in stockManagementFields.OrderBy(f => f.Order))
            {
                BasePresentationField field = null;

                switch (fieldConfig.Id)
                {
                    case StockManagementFieldConfig.Ids.barcode:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.description:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.quantityonhand:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.additional:
                        field = new SimplePresentationField();
                        break;

                    case StockManagementFieldConfig.Ids.total:
                        field = new SimplePresentationField();
                        break;
                }

                if (field != null)
                {
                    SetFieldProperties(field, fieldConfig);

                    field.Label = Labeller.Get<StockManagementFieldConfig>((int)fieldConfig.Id);
                    AdjustmentSet.PresentationFields.Add(field);
                }
            }
        }


        /// <summary>
        /// Only the areacode config entry produces a field: a location picker whose picker button
        /// goes through FieldPickerSelected and whose suggestions come from SyncManager.
        /// </summary>
        void InitialisePropertyFields()
        {
            Log.Debug("StockManagementPresenter - InitialisePropertyFields");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var fieldConfigs = realm.All<StockManagementPropertiesFieldConfig>();
            foreach (var fieldConfig in fieldConfigs.OrderBy(f => f.Order))
            {
                BasePresentationField field = null;

                switch (fieldConfig.Id)
                {
                    case StockManagementPropertiesFieldConfig.Ids.areacode:
                        LocationField = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), (string)null);
                        LocationField.EntityType = Entities.Locations.ToString();
                        LocationField.ShowBarcode = ShowBarcode.Both;
                        LocationField.PickerSelected += FieldPickerSelected;
                        // The suggestion callback filters locations by the typed value and does
                        // not use the field argument.
                        LocationField.GetCustomSuggestItems += (_Value, _Field) =>
                        {
                            return SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Locations);
                        };
                        field = LocationField;

                        break;
                }

                if (field != null)
                {
                    SetFieldProperties(field, fieldConfig);

                    field.Label = Labeller.Get<StockManagementPropertiesFieldConfig>((int) fieldConfig.Id);
                    PropertyFields.Add(field);
                }
            }
        }

        /// <summary>
        /// Copies the config onto a field and subscribes FieldOnValueChanged. It runs once per
        /// field at build time, so each field gets one subscription per build.
        /// </summary>
        void SetFieldProperties(BasePresentationField _Field, Interfaces.IFieldConfig _FieldConfig)
        {
            Log.Debug("StockManagementPresenter SetFieldProperties ID : " + _FieldConfig.FieldId + " ");
            Log.Debug("...FieldType: " + _FieldConfig.FieldType);
            Log.Debug($"...IsRequired: {_FieldConfig.IsRequired}");
            Log.Debug($"...Enabled: {true}");
            Log.Debug($"...Value: {_Field.Value}");
            Log.Debug("...DisplayValue: " + _Field.DisplayValue);
            Log.Debug($"...HasError: {_Field.HasError}");
            Log.Debug("...ErrorMessage: " + _Field.ErrorMessage);

            _Field.FieldId = _FieldConfig.FieldId;
            _Field.FieldType = _FieldConfig.FieldType;
            _Field.IsMandatory = _FieldConfig.IsRequired;
            // The config's ReadOnlyOnNew flag is the only source of read-only state here, while
            // Enabled is always forced on.
            _Field.ReadOnly = _FieldConfig.ReadOnlyOnNew;
            _Field.Enabled = true;
            _Field.ValueChanged += FieldOnValueChanged;
        }

        /// <summary>
        /// Shared handler for every field in all three lists. It derives a string value, branches
        /// on FieldId, records the value in m_UpdatedItems and refreshes the sender's row. The
        /// branches chain through OnValueChanged: on-hand feeds counted quantity, counted quantity
        /// feeds additional, and additional feeds total.
        /// </summary>
        async void FieldOnValueChanged(object _Sender, EventArgs _E)
        {
            Log.Debug("StockManagementPresenter FieldOnValueChanged");

            if (m_IsInitialised)
            {
                var basePresentationField = (BasePresentationField)_Sender;
                var fieldID = basePresentationField.FieldId;

                // Entity-backed values, as from the location picker, give their code; plain fields
                // give their displayed text.
                var value = string.Empty;
                if (basePresentationField.Value is ISelectableEntity selectableEntity)
                {
                    value = selectableEntity.Code;
                }
                else if (basePresentationField.Value is IListableEntity listableEntity)
                {
                    value = listableEntity.Code;
                }
                else
                {
                    value = basePresentationField.DisplayValue;
                }

                // A non-empty value clears any earlier error, such as a validation message, before
                // a branch may set a new one.
                if (!string.IsNullOrEmpty(value))
                    basePresentationField.ErrorMessage = string.Empty;

                // The stock is found by m_EntityCode, which ActionSearch sets before it fills the
                // barcode, not by this field's text. A barcode typed without a successful search
                // therefore leaves m_EntityCode empty and shows the not-found error, with no
                // change recorded.
                if (basePresentationField.FieldId.Equals(c_Barcode) && !string.IsNullOrEmpty(value))
                {
                    var stock = !string.IsNullOrEmpty(m_EntityCode) ? m_Realm.Find<Stock>(m_EntityCode) : null;
                    if (stock is null)
                    {
                        basePresentationField.ErrorMessage = "Stock barcode not found!";
                        m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(basePresentationField));
                        m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(basePresentationField));
                        return;
                    }

                    ActionPopulateDescription(stock.Description);

                    // Finds the stock held at the current location, ignoring case on both codes.
                    // If found, its code is recorded under "Code" so the update targets that item.
                    // If not, the location is recorded instead and on-hand shows 0, as for a first
                    // count of a stock at a new location.
                    var stockItem = m_Realm.All<StockItem>().FirstOrDefault(s => s.StockAreaCode.Equals(SourceAreaCode, StringComparison.OrdinalIgnoreCase) &&
                                                                       s.StockCode.Equals(m_EntityCode, StringComparison.OrdinalIgnoreCase));
                    if (stockItem != null)
                    {
                        StockItemCode = stockItem.Code;
                        AddToUpdatedItems("Code", StockItemCode);

                        ActionPopulateQuantityOnHand(stockItem.Quantity);
                    }
                    else
                    {
                        m_UpdatedItems.Remove("Code");
                        AddToUpdatedItems(c_LocationCode, SourceAreaCode);
                        ActionPopulateQuantityOnHand(0);
                    }

                    // Folder stock types are excluded. Integer types force zero decimals on
                    // counted and additional quantity; other types use the user's precision.
                    var stockType = m_Realm.All<StockTypes>().FirstOrDefault(s => s.Code == stock.StockTypeCode && !s.IsFolder);
                    var quantityField = AuditSet.PresentationFields.Find(q => q.FieldId == c_Quantity) as SimplePresentationField;
                    var adittionalField = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_Additional) as SimplePresentationField;
                    if (stockType != null)
                    {
                        quantityField.DecimalPrecision = stockType.IsUseIntegers ? 0 : ApplicationState.UserSecurity.DecimalPrecision;
                        m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(quantityField));

                        adittionalField.DecimalPrecision = stockType.IsUseIntegers ? 0 : ApplicationState.UserSecurity.DecimalPrecision;
                        m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(adittionalField));
                    }
                }
                else if (basePresentationField.FieldId.Equals(c_LocationCode) && !string.IsNullOrEmpty(value))
                {
                    // A typed or picked location is saved as the user's property and becomes
                    // SourceAreaCode.
                    UpdateLocationPropertyAndNotifyFieldChanged(value);
                }
                else if (basePresentationField.FieldId.Equals(c_QuantityOnHand))
                {
                    // Example: an on-hand of 10 copies "10" into counted quantity, whose change
                    // computes additional 10 − 10 = 0 and total 10, so a fresh scan starts with no
                    // adjustment.
                    ActionPopulateQuantity(value);
                }
                else if (basePresentationField.FieldId.Equals(c_Quantity))
                {
                    // Text that does not parse becomes 0, and a negative count is clamped to 0.
                    // The clamped value only drives the additional computation, because
                    // AddToUpdatedItems ignores the Quantity key and the field keeps its text.
                    double.TryParse(value, out var result);
                    if(result < 0)
                    {
                        result = 0;
                        value = result.ToString();
                    }
                    ActionComputeAdditional(result);
                }
                else if (basePresentationField.FieldId.Equals(c_Additional) && !string.IsNullOrEmpty(value))
                {
                    // Empty additional text skips this branch. If on-hand plus additional would be
                    // negative, for example 5 on hand with −8 additional, the field is cleared and
                    // shows an error instead of updating total.
                    double.TryParse(value, out var additional);
                    var isValidAdjustment = ActionComputeTotal(additional);
                    if (!isValidAdjustment)
                    {
                        basePresentationField.ClearValue(true);
                        basePresentationField.ErrorMessage = "Please enter a valid additional quantity!";
                    }
                }

                // Runs for every branch except the early barcode-not-found return; the barcode and
                // both quantity keys are dropped inside AddToUpdatedItems.
                AddToUpdatedItems(fieldID, value);

                // Property fields belong to neither set, so their rows are refreshed by
                // UpdateLocationPropertyAndNotifyFieldChanged instead.
                if (AuditSet.PresentationFields.Contains(basePresentationField))
                {
                    m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(basePresentationField));
                }
                else if (AdjustmentSet.PresentationFields.Contains(basePresentationField))
                {
                    m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(basePresentationField));
                }
            }
        }

        /// <summary>
        /// Only the audit barcode raises a change, so the barcode branch of FieldOnValueChanged
        /// runs once. The adjustment copy is only displayed, and refreshed when it differs.
        /// </summary>
        void ActionPopulateBarcode(string _StockBarcode)
        {
            Log.Debug("StockManagementPresenter ActionPopulateBarcode ");

            var basePresentationField = AuditSet.PresentationFields.Find(q => q.FieldId == c_Barcode) as SimplePresentationField;
            var additionalPresentationField = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_Barcode) as SimplePresentationField;
            if(basePresentationField != null)
            {
                basePresentationField.DisplayValue = _StockBarcode;
                basePresentationField.OnValueChanged();
            }

            if (additionalPresentationField != null && !additionalPresentationField.DisplayValue.Equals(_StockBarcode))
            {
                additionalPresentationField.DisplayValue = _StockBarcode;
                m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(additionalPresentationField));
            }
        }

        /// <summary>
        /// Updates each set's description only when it differs, which avoids extra row refreshes.
        /// It raises no change event, so the description is not recorded through
        /// FieldOnValueChanged.
        /// </summary>
        void ActionPopulateDescription(string _Description)
        {
            Log.Debug("StockManagementPresenter ActionPopulateDescription ");

            var basePresentationField = AuditSet.PresentationFields.Find(q => q.FieldId == c_Description) as SimplePresentationField;
            var additionalPresentationField = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_Description) as SimplePresentationField;

            if (basePresentationField != null && !basePresentationField.DisplayValue.Equals(_Description))
            {
                basePresentationField.DisplayValue = _Description;
                m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(basePresentationField));
            }

            if (additionalPresentationField != null && !additionalPresentationField.DisplayValue.Equals(_Description))
            {
                additionalPresentationField.DisplayValue = _Description;
                m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(additionalPresentationField));
            }
        }

        /// <summary>
        /// The audit on-hand is display only. The adjustment on-hand raises a change, which starts
        /// the chain that fills counted quantity, additional and total.
        /// </summary>
        void ActionPopulateQuantityOnHand(double _QuantityOnHand)
        {
            Log.Debug("StockManagementPresenter ActionPopulateQuantityOnHand ");

            var basePresentationField = AuditSet.PresentationFields.Find(q => q.FieldId == c_QuantityOnHand) as SimplePresentationField;
            var additionalPresentationField = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_QuantityOnHand) as SimplePresentationField;

            if (basePresentationField != null)
            {
                // ToString uses the current culture, and the later double.TryParse calls parse
                // with the current culture too, so the two stay consistent.
                basePresentationField.DisplayValue = _QuantityOnHand.ToString();
                m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(basePresentationField));
            }

            if (additionalPresentationField != null)
            {
                additionalPresentationField.DisplayValue = _QuantityOnHand.ToString();
                additionalPresentationField.OnValueChanged();
                m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(additionalPresentationField));
            }
        }

        /// <summary>
        /// Writes into the audit counted quantity and raises its change; that runs the quantity
        /// branch, which recomputes additional.
        /// </summary>
        void ActionPopulateQuantity(string _Quantity)
        {
            Log.Debug("StockManagementPresenter ActionPopulateQuantity ");

            var basePresentationField = AuditSet.PresentationFields.Find(q => q.FieldId == c_Quantity) as SimplePresentationField;

            if(basePresentationField != null)
            {
                basePresentationField.DisplayValue = _Quantity;
                basePresentationField.OnValueChanged();
                m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(basePresentationField));
            }
        }

        /// <summary>
        /// The variable quantityOnHand holds the adjustment set's additional field, and
        /// quantityField holds the audit on-hand field. Additional = counted − on-hand, so a count
        /// of 7 with 10 on hand gives −3, and raising its change then computes the total.
        /// </summary>
        void ActionComputeAdditional(double _Quantity)
        {
            Log.Debug("StockManagementPresenter ActionComputeAdditional ");

            var quantityOnHand = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_Additional) as SimplePresentationField;
            var quantityField = AuditSet.PresentationFields.Find(q => q.FieldId == c_QuantityOnHand) as SimplePresentationField;

            // A missing audit on-hand field, or text that does not parse, counts as 0 on hand.
            double onHand = 0;
            if (quantityField != null)
               double.TryParse(quantityField.DisplayValue, out onHand);

            if(quantityOnHand != null)
            {
                quantityOnHand.DisplayValue = (_Quantity - onHand).ToString();
                quantityOnHand.OnValueChanged();
            }
        }

        /// <summary>
        /// Total = adjustment on-hand + additional, so 10 on hand with −3 gives 7, which is written
        /// to total and, when it differs, to counted quantity. A negative total returns false and
        /// changes nothing, and the caller then clears the additional field.
        /// </summary>
        bool ActionComputeTotal(double _Additional)
        {
            Log.Debug("StockManagementPresenter ActionComputeTotal ");

            var quantityOnHand = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_QuantityOnHand) as SimplePresentationField;
            var totalField = AdjustmentSet.PresentationFields.Find(q => q.FieldId == c_Total) as SimplePresentationField;
            var quantityField = AuditSet.PresentationFields.Find(q => q.FieldId == c_Quantity) as SimplePresentationField;

            double.TryParse(quantityOnHand.DisplayValue, out double onHand);
            var total = onHand + _Additional;
            if(total < 0)
            {
                return false;
            }

            if (totalField != null)
            {
                totalField.DisplayValue = total.ToString();
                m_View.NotifyIndexOfDataSetChanged(AdjustmentSet.SetType, AdjustmentSet.PresentationFields.IndexOf(totalField));
            }

            // The string comparison leaves an equal count untouched. The write raises no change
            // event, so it does not loop back into ActionComputeAdditional.
            if (quantityField != null && !string.Equals(quantityField.DisplayValue, total.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                quantityField.DisplayValue = total.ToString();
                m_View.NotifyIndexOfDataSetChanged(AuditSet.SetType, AuditSet.PresentationFields.IndexOf(quantityField));
            }

            return true;
        }

        /// <summary>
        /// Adds or overwrites by key. Barcode, counted quantity and on-hand never enter the update,
        /// so the saved update carries the stock item code or location, additional, total and any
        /// other field ids.
        /// </summary>
        void AddToUpdatedItems(string _Key, string _Value)
        {
            Log.Debug("StockManagementPresenter AddToUpdatedItems Key-" + _Key + " = Value-" + _Value);

            if (_Key == c_Barcode || _Key == c_Quantity || _Key == c_QuantityOnHand)
                return;

            if (m_UpdatedItems.ContainsKey(_Key))
                m_UpdatedItems[_Key] = _Value;
            else
                m_UpdatedItems.Add(_Key, _Value);
        }

        /// <summary>
        /// Passes a picker request from the location field, with its position, on to the view's
        /// tree picker.
        /// </summary>
        void FieldPickerSelected(object _Sender, PickerSelectedEventArgs _SelectedEventArgs)
        {
            Log.Debug($"{"StockManagementPresenter"} {"FieldPickerSelected"} {_SelectedEventArgs.Field} {_SelectedEventArgs.Position}");
            m_View.NavigateToTreePicker(_SelectedEventArgs.Field, _SelectedEventArgs.Position);
        }

        /// <summary>
        /// Checks only the adjustment set's mandatory fields for empty display text. It clears
        /// every field's error first, so old messages disappear, and adds one line per failing
        /// field, each starting with a newline and made of the label, a dash and the message.
        /// </summary>
        public bool Validate(out string _Error)
        {
            Log.Debug("StockManagementPresenter Validate");

            var isValid = true;
            _Error = string.Empty;

            foreach (var field in AdjustmentSet.PresentationFields)
            {
                Log.Debug("...ID: " + field.FieldId + " type: " + field.FieldType + " ");

                if (field is BasePresentationField baseField)
                {
                    Log.Debug($"...baseField IsMandatory: {baseField.IsMandatory}  DisplayValue: {baseField.DisplayValue} ");

                    baseField.ErrorMessage = string.Empty;
                    if (baseField.IsMandatory && string.IsNullOrEmpty(baseField.DisplayValue))
                    {
                        baseField.ErrorMessage = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.PleaseEnterOrSelect);
                        Log.Debug("...baseField ErrorMessage " + baseField.ErrorMessage);
                        isValid = false;
                        _Error = _Error + "\n" + baseField.Label + " - " + baseField.ErrorMessage;
                    }
                }
            }

            Log.Debug("Validate Error if any - " + _Error + " ");
            Log.Debug("Validate ...FINISH ");

            return isValid;
        }

        /// <summary>
        /// Asks for confirmation only when changes are recorded, and answering no keeps the screen
        /// open. Being async void, it cannot be awaited by callers.
        /// </summary>
        public async void ActionDiscardChangesConfirmationAsync()
        {
            Log.Debug("StockManagementPresenter ActionDiscardChangesConfirmationAsync");

            if (m_UpdatedItems.Any())
            {
                var title = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.YouAreAboutToMakeChanges);
                var message = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.DoYouWantToDiscardYourChanges);
                var positive = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.Yes);
                var negative = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.No);

                var answer = await m_View.NotifyShowDialogAsync(title, message, positive, negative, IconType.Warning);

                if (answer)
                    m_View.NavigateBack();
            }
            else
            {
                m_View.NavigateBack();
            }
        }

        /// <summary>
        /// A failed validation refreshes all rows to show the errors and stops. Otherwise any
        /// recorded changes are first stored locally as pending, then sent when online or applied
        /// offline. They are cleared on success and on the offline path, but kept when the server
        /// rejects them, so a retry sends them again.
        /// </summary>
        public async Task ActionSaveAsync()
        {
            Log.Debug("StockManagementPresenter ActionSaveAsync");

            try
            {
                if (!Validate(out var _Error))
                {
                    m_View.NotifyDataSetChanged();
                    if (!string.IsNullOrEmpty(_Error))
                        m_View.PromptMessage(_Error, Constants.MessageType.Error);
                    return;
                }

                if (m_UpdatedItems.Any())
                {
                    // The UTC tick count becomes the phone code for this update, and the same
                    // string is used to read the pending record back before sending.
                    var utc = DateTimeOffset.UtcNow;
                    var phoneCode = utc.Ticks.ToString();
                    var entityUpdate = new UiEntityUpdate
                    {
                        EntityType = Entities.StockItem.ToString(),
                        EntityCode = m_EntityCode,
                        PhoneCode = phoneCode,
                        User = ApplicationState.UserID,
                        ActualDateTime = utc.ToString(),
                        Items = m_UpdatedItems,
                        PellerelAction = PelleRelAction.Add.ToString(),
                    };

                    // Always save both online and offline
                    var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    // The pending record is committed before any network call, so it stays stored
                    // even if the send fails or throws.
                    using (var trans = realm.BeginWrite())
                    {
                        var requestStatus = new EntityUpdate(entityUpdate)
                        {
                            RequestStatus = RequestStatusEnum.Pending
                        };
                        realm.Add(requestStatus, false);

                        trans.Commit();
                    }

                    if (ApplicationState.IsOnline)
                    {
                        m_View.ShowWaitingProgressDialog();

                        Log.Debug("StockTransferPresenter - ActionSaveAsync is valid, is on-line, send update");

                        var entityUpdateLocal = realm.Find<EntityUpdate>(phoneCode);
                        var entityUpdateToSend = entityUpdateLocal.ToServerEntityUpdate();
                        // Success means either a processed flag or a returned entity code;
                        // anything else shows an error and keeps the recorded changes.
                        var uiEntityUpdateStatus = await SyncManager.Instance.SyncEntityUpdateAsync(entityUpdateToSend, AppSettings.Instance.UseLiveConnection);

                        if (uiEntityUpdateStatus.IsProcessed || !string.IsNullOrEmpty(uiEntityUpdateStatus.EntityCode))
                        {
                            m_View.PromptMessage(Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.TheChangesHasBeenSaved), Constants.MessageType.Normal);
                            m_UpdatedItems.Clear();
                        }
                        else
                        {
                            m_View.PromptMessage(Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.SomethingWentWrongCouldntSaveChanges), Constants.MessageType.Error);
                        }
                    }
                    else
                    {
                        // Offline, the update is applied through SyncManager at once, and the
                        // pending record written above stays in the realm.
                        SyncManager.Instance.OfflineUpdate<StockItem>(entityUpdate);
                        m_UpdatedItems.Clear();
                    }

                    m_View.NotifyDataSetChanged();
                }
                else
                {
                    m_View.PromptMessage(Labeller.Get<MainMenuLabels>((int)MainMenuLabels.IDs.NoChangesFound), Constants.MessageType.Normal);
                }
            }
            catch (Exceptions.GarveviaWebApiException hex)
            {
                // Both catch blocks only report the message; the recorded changes stay for another
                // attempt.
                m_View.PromptMessage(hex.Message, Constants.MessageType.Error);
                Log.Debug(hex.Message);
            }
            catch (Exception ex)
            {
                m_View.PromptMessage(ex.Message, Constants.MessageType.Error);
                Log.Debug(ex.Message);
            }
            finally
            {
                // Runs on every exit, including paths that never showed the progress dialog.
                m_View.NotifyDismissProgressDialog();
            }
        }

        /// <summary>
        /// Returns true only when the barcode is a location in the user's work group, which then
        /// becomes the current location. Stock lookups always return false and report their result
        /// through field changes or the create dialog.
        /// </summary>
        public async Task<bool> ActionSearch(string _Barcode)
        {
            m_View.PlayBarcodeScannedSound();

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var locationInWorkGroup = FindLocationInUsersWorkgroup(_Barcode);
            if (locationInWorkGroup != null)
            {
                Log.Debug("StockManagementPresenter - ActionSearch: Found location, updating properties.");

                UpdateLocationPropertyAndNotifyFieldChanged(locationInWorkGroup.Code);
                m_View.PromptMessage($"'{locationInWorkGroup.DisplayName}' set as Location property.", Constants.MessageType.Normal);
                return true;
            }


            // With no location no stock item can be matched, so the view is sent to the properties
            // instead.
            if (string.IsNullOrEmpty(SourceAreaCode))
            {
                m_View.NavigateToOrDismissProperties();
                return false;
            }

            m_View.ShowWaitingProgressDialog();

            try
            {
                Stock stock;
                //Get from web
                if (ApplicationState.IsOnline)
                {
                    // Online lookups ask the server; offline ones compare barcodes using the app's
                    // configured string comparison.
                    stock = await SyncManager.Instance.FetchMiniStockByBarcode(_Barcode);
                }
                else //Get locally
                {
                    stock = realm.All<Stock>().FirstOrDefault(s => s.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
                }

                if (stock != null)
                {
                    // m_EntityCode must be set before the barcode is filled, because the barcode
                    // branch that follows finds the stock by this code.
                    m_EntityCode = stock.Code;
                    ActionPopulateBarcode(stock.Barcode);
                }
                else
                {
                    // With the code cleared, any later barcode change reports not found until a
                    // search succeeds.
                    m_EntityCode = string.Empty;

                    m_View.PlayBarcodeNotFoundSound();

                    await CreateOutcomesAndNotifyFromResult(_Barcode);
                }
            }
            finally
            {
                m_View.NotifyDismissProgressDialog();
            }

            return false;
        }

        public void ActionNavigateToOrDismissProperties()
        {
            Log.Debug("StockManagementPresenter ActionNavigateToOrDismissProperties");

            m_View.NavigateToOrDismissProperties();
        }


        /// <summary>
        /// Looks only among locations linked to the user's work group, and a missing work group
        /// gives null. SingleOrDefault throws when two locations share the barcode; the catch then
        /// returns null, so that barcode goes on to the stock search.
        /// </summary>
        Locations FindLocationInUsersWorkgroup(string _FromBarcode)
        {
            Log.Debug("StockManagementPresenter - FindLocationInUsersWorkgroup: _FromBarcode " + _FromBarcode);

            try
            {
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                var stockAreaTypesList = workGroup?.WorkGroupLocations?.ToList();

                return stockAreaTypesList?.Select(wgl => wgl.Locations)
                                         .SingleOrDefault(l => l.Barcode != null && _FromBarcode.Equals(l.Barcode, AppSettings.BarcodeStringComparison));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the location per user, creating the record when none exists; an empty code saves
        /// ApplyLocation as false. It then mirrors the value on the location field and in
        /// SourceAreaCode and refreshes that property row.
        /// </summary>
        public void UpdateLocationPropertyAndNotifyFieldChanged(string _NewLocationCode)
        {
            Log.Debug("StockManagementPresenter UpdateLocationPropertyAndNotifyFieldChanged New Location " + _NewLocationCode);

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var settings = realm.Find<StockManagementProperties>(ApplicationState.UserID) ?? new StockManagementProperties(ApplicationState.UserID);

            var apply = !string.IsNullOrEmpty(_NewLocationCode);
            using (var trans = realm.BeginWrite())
            {
                settings.ApplyLocation = apply;
                settings.LocationCode = _NewLocationCode;
                realm.Add(settings, true);

                trans.Commit();
            }

            var locationField = PropertyFields.Find(f => f.FieldId == c_LocationCode) as SelectableEntityPresentationField;
            locationField.Checked = apply;
            locationField.SelectItem(_NewLocationCode, false);
            SourceAreaCode = _NewLocationCode;
            m_View.NotifyPropertyDataChangedAt(PropertyFields.IndexOf(locationField));
        }

   
        /// <summary>
        /// Returns fixed text that does not depend on any state.
        /// </summary>
        public string GetButtonText()
        {
            Log.Debug("StockManagementPresenter GetButtonText");

            return "Done";
        }

        /// <summary>
        /// Offers to create either a stock or a location with the scanned barcode. A null outcome
        /// leaves the screen as it is; otherwise the view opens creation with the chosen type and
        /// barcode.
        /// </summary>
        async Task CreateOutcomesAndNotifyFromResult(string _Barcode)
        {
            Log.Debug("StockManagementPresenter - CreateOutcomesAndNotifyFromResult: _Barcode '" + _Barcode + "'.");

            var outcome = await m_View.PresentOutcomesForResult("Not Found", $"'{_Barcode}' does not exists. Select an option:",
                new Outcome[] { new CreateOutcome(Entities.Stock.ToString(), _Barcode), new CreateOutcome(Entities.Locations.ToString(), _Barcode) });

            if (outcome != null)
                m_View.NavigateToCreateEntity(outcome.Title, outcome.Type, outcome.Barcode);
        }

        /// <summary>
        /// Opens stock creation with no barcode filled in.
        /// </summary>
        public void ActionCreateStock()
        {
            m_View.NavigateToCreateEntity("Create New Stock", Entities.Stock.ToString(), string.Empty);
        }
    }
}
