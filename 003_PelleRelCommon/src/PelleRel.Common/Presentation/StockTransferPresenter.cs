/*
 * Drives a stock-transfer form: it builds the list of input fields from locally stored field
 * configuration, reacts to each edit, and turns the edits into one stock-move update. Every
 * field's ValueChanged event goes to FieldOnValueChanged. That handler resolves scanned barcodes
 * (from the server when online, from the local Realm otherwise), swaps the source or destination
 * value field when its type changes, checks the quantity against what is available, and records
 * the result in m_UpdatedItems. The stock code found by the barcode lookup is kept in
 * m_EntityCode, so the barcode must be resolved before the source and destination values can be
 * matched. ActionSaveAsync validates the form, stores the collected edits as a pending update in
 * Realm, and then either sends it to the server or hands it to the offline update path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.PresentationFields;
using static GalmeVio.G;
using Xamarin.Essentials;
using Entities = GalmeVio.G.Entities;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Presenter that owns the form's field list (DetailSet) and talks to the screen only through
    /// the IStockTransferView calls.
    /// </summary>
    public class StockTransferPresenter
    {
        /// <summary>
        /// Becomes true at the end of InitialiseFields; FieldOnValueChanged ignores events until
        /// then, so values set while fields are being built are not counted as edits.
        /// </summary>
        private bool m_IsInitialised;
        private readonly Views.IStockTransferView m_View;
        /// <summary>
        /// Realm instance opened in the constructor; it is used for the field configuration query
        /// and for the offline stock, stock item, stock type and asset lookups.
        /// </summary>
        private readonly Realms.Realm m_Realm;

        /// <summary>
        /// Keyed by FieldId, holding the latest code or text for each edited field; it becomes the
        /// Items of the saved update, and a non-empty dictionary means there are unsaved changes.
        /// </summary>
        private readonly Dictionary<string, string> m_UpdatedItems;

        /// <summary>
        /// Code of the stock record found by the last successful barcode lookup; it is used to
        /// match stock items for the source and is sent as the EntityCode on save.
        /// </summary>
        private string m_EntityCode;
        /// <summary>
        /// Static, so a single value is shared by every presenter instance; it is set whenever a
        /// stock item matches the chosen source.
        /// </summary>
        private static string StockItemCode = string.Empty;

        /// <summary>
        /// These strings are FieldId values used to look fields up in DetailSet; they must equal
        /// the FieldId that SetFieldProperties copies from each configuration record.
        /// </summary>
        private const string c_Barcode = "Barcode";
        private const string c_Description = "Description";
        private const string c_Source = "SourceAreaType";
        private const string c_SourceCode = "Code";
        private const string c_QuantityAvailable = "QuantityAvailable";
        private const string c_Quantity = "Quantity";
        private const string c_Destination = "DestinationAreaType";
        private const string c_DestinationValue = "DestinationAreaCode";

        /// <summary>
        /// The single presentation set the view shows; the handlers find fields here by FieldId and
        /// report changes to the view by their index in it.
        /// </summary>
        public PresentationSet DetailSet { get; }

        /// <summary>
        /// Opens the Realm and builds all fields immediately, so the view can bind DetailSet as
        /// soon as construction finishes.
        /// </summary>
        public StockTransferPresenter(Views.IStockTransferView _View)
        {
            Diagnostics.Log.Debug("StockTransferPresenter - ctor");

            m_View = _View;
            m_Realm = Realms.Realm.GetInstance(LocalModel.Configuration.GetRealmConfiguration());
            m_UpdatedItems = new Dictionary<string, string>();

            if (DetailSet == null)
            {
                // The second constructor argument and SetType are passed through to the MobileBase
                // presentation set as given.
                DetailSet = new PresentationSet("Stock Transfer", true)
                {
                    SetType="setTypeDetails"
                };
    
            }
            else
            {
                DetailSet.PresentationFields.Clear();
            }

            // Must run after m_Realm and DetailSet are assigned, because it reads the
            // configuration from the Realm and adds fields to the set.
            InitialiseFields();
        }

        /// <summary>
        /// Turns each stored StockTransferFieldConfig into a presentation field of the matching
        /// kind, sorted by Order. That order fixes each field's position, and the handlers later
        /// rely on those positions for row refreshes and for re-inserting swapped fields.
        /// </summary>
        private void InitialiseFields()
        {
            Diagnostics.Log.Debug("StockTransferPresenter - InitialiseFields");

            var FilteredFields = m_Realm.All<PelleRel.Common.LocalModel.StockTransferFieldConfig>();

            foreach (PelleRel.Common.LocalModel.StockTransferFieldConfig FieldCfg in
                FilteredFields.OrderBy(f => f.Order))
            {
                // Stays null for any configuration Id that no case handles, so that record
                // produces no field.
                BasePresentationField BaseField = null;

                switch (FieldCfg.Id)
                {
                    case LocalModel.StockTransferFieldConfig.Ids.barcode:

                        // Pinnable so the barcode can be kept between saves; see
                        // ActionClearUnPinnedFields.
                        BaseField = new SimplePresentationField { IsPinnable = true };

                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.description:

                        BaseField = new SimplePresentationField();

                        break;
                    // A list of StockTransferEntityType values; choosing one runs the type branch
                    // of FieldOnValueChanged, which replaces the source value field.
                    case LocalModel.StockTransferFieldConfig.Ids.sourcetype:

                        var stList =
                            new ListableEntityPresentationField<LocalModel.StockTransferEntityType>(LocalModel.Configuration.GetRealmConfiguration());

                        BaseField = stList;

                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.source:
                        var sourceLocation =       // ref: switch between Location and CostCentre,
                            new SelectableEntityPresentationField<LocalModel.Locations>( // and Destination types at runtime 
                                LocalModel.Configuration.GetRealmConfiguration());  // in FieldOnValueChanged method

                        sourceLocation.EntityType = Entities.Locations.ToString();
                        sourceLocation.IsPinnable = true;
                        // Picker requests go to the view's tree picker, and typed suggestions come
                        // from the sync manager's filtered Locations list.
                        sourceLocation.PickerSelected += PickerSelected;
                        sourceLocation.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance
                            .GetFilteredSelectableEntityList<LocalModel.Locations>(_Value, Entities.Locations);

                        BaseField = sourceLocation;

                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.quantityavailable:

                        BaseField = new SimplePresentationField();
                        
                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.destinationtype:

                        // Same kind of list as the source type; its value decides which kind of
                        // destination field is inserted.
                        var dtList =
                            new ListableEntityPresentationField<LocalModel.StockTransferEntityType>(LocalModel
                                .Configuration.GetRealmConfiguration());

                        BaseField = dtList;

                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.destination:
                        var destinationLocation =       // ref: switch between Location and CostCentre,
                            new SelectableEntityPresentationField<LocalModel.Locations>( // and Destination types at runtime 
                                LocalModel.Configuration.GetRealmConfiguration());  // in FieldOnValueChanged method

                        destinationLocation.EntityType = Entities.Locations.ToString();
                        destinationLocation.IsPinnable = true;
                        destinationLocation.PickerSelected += PickerSelected;
                        destinationLocation.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance
                            .GetFilteredSelectableEntityList<LocalModel.Locations>(_Value, Entities.Locations);

                        BaseField = destinationLocation;
                        
                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.quantitytotransfer:
                        // Uses 0 decimals when the user's security setting asks for integers.
                        // After a barcode scan, the stock type of the scanned item may overwrite
                        // this precision.
                        var quantity = new SimplePresentationField()
                        {
                            IsPinnable = true,
                            DecimalPrecision = ApplicationState.UserSecurity
                                .IsUseIntegersForStockTransfer ? 0 : ApplicationState.UserSecurity.DecimalPrecision
                        };

                        BaseField = quantity;
                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.reference:

                        BaseField = new SimplePresentationField() { IsPinnable = true };

                        break;
                    case LocalModel.StockTransferFieldConfig.Ids.approver:
                        var approvalPerson =
                            new SelectableEntityPresentationField<LocalModel.People>(
                                LocalModel.Configuration.GetRealmConfiguration());

                        approvalPerson.EntityType = Entities.People.ToString();
                        approvalPerson.IsPinnable = true;
                        // Mandatory when the security setting says so; SetFieldProperties then ORs
                        // in the configuration's IsRequired, so either setting makes the field
                        // mandatory.
                        approvalPerson.IsMandatory = ApplicationState.UserSecurity.IsApproverMandatory;
                        approvalPerson.PickerSelected += PickerSelected;
                        approvalPerson.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance
                            .GetFilteredSelectableEntityList<LocalModel.People>(_Value, Entities.People);

                        BaseField = approvalPerson;
                        break;
                }

                // Fields are only configured, labelled and added when a case above created one.
                if (BaseField != null)
                {
                    SetFieldProperties(BaseField, FieldCfg);

                    // The label comes from the Labeller, keyed by the numeric configuration Id.
                    BaseField.Label = LocalModel.Labeller.Get<LocalModel.StockTransferFieldConfig>((int) FieldCfg.Id);

                    DetailSet.PresentationFields.Add(BaseField);
                }
               
            }

            m_IsInitialised = true;
        }

        /// <summary>
        /// Forwards a picker request to the view, passing the field and its list position.
        /// </summary>
        private void PickerSelected(object _Sender, PickerSelectedEventArgs _E)
        {
            Diagnostics.Log.Debug($"{nameof(StockTransferPresenter)} {nameof(PickerSelected)} {_E.Field} {_E.Position}");

            m_View.NavigateToTreePicker(_E.Field, _E.Position);
        }

        /// <summary>
        /// Copies id, type, required flag and read-only flag from the configuration, and subscribes
        /// the field to this presenter's value-change and barcode events.
        /// </summary>
        private void SetFieldProperties(BasePresentationField _Field, Common.Interfaces.IFieldConfig _FieldConfig)
        {
            Diagnostics.Log.Debug("StockTransferPresenter SetFieldProperties ID : " + _FieldConfig.FieldId + " ");
            Diagnostics.Log.Debug("...FieldType: " + _FieldConfig.FieldType);
            Diagnostics.Log.Debug($"...IsRequired: {_FieldConfig.IsRequired}");
            Diagnostics.Log.Debug($"...Value: {_Field.Value}");
            Diagnostics.Log.Debug("...DisplayValue: " + _Field.DisplayValue);
            Diagnostics.Log.Debug($"...HasError: {_Field.HasError}");
            Diagnostics.Log.Debug("...ErrorMessage: " + _Field.ErrorMessage);
            Diagnostics.Log.Debug($"...ReadOnly: {_Field.ReadOnly}");


            _Field.FieldId = _FieldConfig.FieldId;
            _Field.FieldType = _FieldConfig.FieldType;
            // OR keeps a flag that was set earlier: an approver made mandatory by security stays
            // mandatory even when IsRequired is false.
            _Field.IsMandatory |= _FieldConfig.IsRequired;
            _Field.Enabled = true;
            if (!_Field.ReadOnly) // overridden by field properties at the detail level
            {
                _Field.ReadOnly = _FieldConfig.ReadOnlyOnNew;
            }

            // Each configured field gets this handler exactly once here; fields inserted later by
            // the type branch subscribe themselves.
            _Field.ValueChanged += FieldOnValueChanged;

            // Only text and selectable-entity fields can take scanned input, so list fields get no
            // barcode handlers.
            if (_Field.FieldType == "FieldType_Text" || _Field.FieldType == "FieldType_SelectableEntity")
            {
                _Field.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                _Field.BarcodeCaptured += Field_BarcodeCaptured;
            }
        }

        /// <summary>
        /// Entry point for a scan completed by the view; it passes the captured text and the target
        /// field on for processing.
        /// </summary>
        private void Field_BarcodeCaptured(object _Sender, BarcodeCapturedEventArgs _E)
        {
            Diagnostics.Log.Debug($"StockTransferPresenter Field_BarcodeCaptured Field = {_E.Field.Label}");
            ActionProcessScannedBarcode( _E.Barcode, _E.Field);
        }

        /// <summary>
        /// Puts scanned text into a field according to the field's kind. A simple field takes the
        /// text as its display value. A selectable field looks the text up through
        /// SelectItemByBarcode and reports whether it was found. A list field selects the item, and
        /// that counts as found. Any other kind leaves bFound true, so the success sound still
        /// plays.
        /// </summary>
        public void ActionProcessScannedBarcode(string _Barcode, BasePresentationField _Field)
        {

            Diagnostics.Log.Debug($"StockTransferPresenter ActionProcessScannedBarcode Barcode = {_Barcode} Field = {_Field.Label}");

            bool bFound = true;

            if (_Field is SimplePresentationField)
            {
                ((SimplePresentationField)_Field).UpdateDisplayValue(_Barcode);
            }
            else if (_Field is SelectableEntityPresentationField)
            {
                bFound = ((SelectableEntityPresentationField)_Field).SelectItemByBarcode(_Barcode, true);
            }
            else if (_Field is ListPresentationField)
            {
                ((ListPresentationField)_Field).SelectItem(_Barcode);
            }

            // Only a failed selectable lookup reaches here; the view shows a message and then
            // plays the failure sound.
            if (!bFound)
            {
                m_View.ShowSnackBar($"{_Barcode} not found");
            }

            m_View.PlaySound(bFound);
        }

        /// <summary>
        /// Central handler for every field's ValueChanged. It takes the field's value (the Code for
        /// entity values, the display text otherwise), runs the branch for that FieldId, and then
        /// records the value and refreshes the row. Branches that return early skip both the
        /// recording and the refresh. Because it is async void, the surrounding try/catch is what
        /// stops errors from escaping the event.
        /// </summary>
        private async void FieldOnValueChanged(object _Sender, EventArgs _E)
        {
            try
            {
            // Skips events raised while the constructor is still filling fields.
            if (m_IsInitialised)
            {
                var field = ((BasePresentationField)_Sender);
                var fieldId = field.FieldId;
                var value = string.Empty;

                // Entity fields report their Code rather than their display text, so the recorded
                // items hold codes such as a location code.
                if (field.Value is ISelectableEntity)
                {
                    value = ((ISelectableEntity)field.Value).Code;

                }
                else if (field.Value is IListableEntity)
                {
                    value = ((IListableEntity)field.Value).Code;                
                }
                else
                {
                    value = field.DisplayValue;
                }

                // A non-empty value clears any earlier error on the field; an empty value leaves
                // the error as it was.
                if (!string.IsNullOrEmpty(value))
                {
                    field.ErrorMessage = string.Empty;
                }


                // Barcode branch: finds the stock item, fills in the description, and adjusts the
                // quantity precision. The barcode itself is not recorded, because
                // AddToUpdatedItems skips it.
                if (field.FieldId.Equals(c_Barcode) && !string.IsNullOrEmpty(value))
                {
                    m_View.NotifyShowProgressDialog();

                    var stock = ApplicationState.IsOnline
                        ? await Common.Sync.SyncManager.Instance.FetchMiniStockByBarcode(value)
                        : m_Realm.All<LocalModel.Stock>()
                            .FirstOrDefault(s => s.Barcode.Equals(value, Common.Settings.AppSettings.BarcodeStringComparison)); // this is searching for an exact match instead of performing search on partial barcode matches

                    // Shows the error on the barcode row and stops; the refresh here replaces the
                    // one at the end of the handler, which is skipped.
                    if (stock == null)
                    {
                        field.ErrorMessage = "Stock barcode not found!";
                        m_View.NotifyDismissProgressDialog();
                        m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));

                        return;
                    }

                    // Later source lookups and the save both depend on this code, so it is set
                    // before anything else uses the stock record.
                    m_EntityCode = stock.Code;

                    ActionPopulateDescription(stock.Description);


                    // Only non-folder stock types count. If the type uses integers, the quantity
                    // field is set to 0 decimals; otherwise it gets the user's precision. Without
                    // a matching type, the precision stays as it is.
                    var StockType = m_Realm.All<LocalModel.StockTypes>()
                        .FirstOrDefault(s => s.Code == stock.StockTypeCode && !s.IsFolder);

                    var qtyField = DetailSet.PresentationFields.Find(q => q.FieldId == c_Quantity) as SimplePresentationField;
                    if (StockType != null)
                    {
                        qtyField.DecimalPrecision = StockType.IsUseIntegers? 0 : ApplicationState.UserSecurity.DecimalPrecision;
                        m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(qtyField));
                    }
                    m_View.NotifyDismissProgressDialog();
                }
                else if (field.FieldId.Equals(c_SourceCode) && !string.IsNullOrEmpty(value))
                {
                    // Source value branch: it needs a barcode on the form, because the available
                    // quantity is looked up per stock item in the chosen source area.
                    var barcodeField =
                        DetailSet.PresentationFields.Find(q => q.FieldId == c_Barcode) as BasePresentationField;
                    var sourceField =
                        DetailSet.PresentationFields.Find(q => q.FieldId == c_Source) as BasePresentationField;

                    var sourceCode = DetailSet.PresentationFields.Find(q => q.FieldId == c_SourceCode) as BasePresentationField;
                    var destinationValue = DetailSet.PresentationFields.Find(q => q.FieldId == c_DestinationValue) as BasePresentationField;

                    if (string.IsNullOrEmpty(barcodeField?.DisplayValue))
                    {
                        m_View.ShowSnackBar("Please scan a barcode first!");
                        return;
                    }
                    // The progress dialog opens only after the barcode check, so the early return
                    // above never leaves a dialog showing.
                    m_View.NotifyShowProgressDialog();

                    // Only an Asset source needs a lookup here: the entered text is treated as an
                    // asset barcode, the field shows the asset description, and the value becomes
                    // the asset code. Other source kinds already carry an entity code.
                    switch (sourceField.DisplayValue)
                    {
                        case "Asset":
                            var asset = ApplicationState.IsOnline
                                ? await Common.Sync.SyncManager.Instance.FetchMiniAssetByBarcode(value)
                                : m_Realm.All<LocalModel.Asset>()
                                    .FirstOrDefault(a => a.Barcode.Equals(value, Common.Settings.AppSettings.BarcodeStringComparison));

                            if (asset != null)
                            {
                                sourceCode.DisplayValue = asset.Description;
                                value = asset.Code;
                            }
                            else
                            {
                                // When no asset is found, the field is cleared and flagged, and
                                // the value becomes empty; the empty value then goes through the
                                // stock item lookup and is recorded.
                                sourceCode.ClearValue(true);
                                sourceCode.ErrorMessage = "Asset not found!";
                                value = string.Empty;
                            }                            
                            break;
                    }

                    // Matches a stock item whose area is the chosen source and whose stock is the
                    // scanned item, ignoring case. For example, source "WH1" with stock "S10"
                    // matches an item with StockAreaCode "wh1" and StockCode "s10". Its Code then
                    // replaces the value, so the recorded "Code" entry holds the stock item code,
                    // not the area code.
                    var stockItem = m_Realm.All<LocalModel.StockItem>()
                        .FirstOrDefault(s =>
                            s.StockAreaCode.Equals(value, StringComparison.OrdinalIgnoreCase) &&
                                             s.StockCode.Equals(m_EntityCode,
                                                 StringComparison.OrdinalIgnoreCase));

                    if (stockItem != null)
                    {
                        value = stockItem.Code;
                        StockTransferPresenter.StockItemCode = value;

                        ActionPopulateQuantity(stockItem.Quantity);
                    }
                    else
                        ActionPopulateQuantity(0);

                    // Compares the display texts. If source and destination are equal and not
                    // empty, the destination is cleared; the dialog is not awaited, so the handler
                    // goes on and closes the progress dialog.
                    if (string.Equals(sourceCode.DisplayValue, destinationValue.DisplayValue,
                            StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(sourceCode.DisplayValue))
                    {
                        destinationValue.ClearValue(true);
                        m_View.NotifyShowDialogAsync("Error", "The target must be different from the source", "OK",
                            string.Empty, MobileBase.IconType.Error);
                    }

                    m_View.NotifyDismissProgressDialog();
                }       
                else if (field.FieldId.Equals(c_DestinationValue) && !string.IsNullOrEmpty(value))
                {

                    // Destination value branch: same barcode precondition and asset resolution as
                    // the source branch, but without any stock item lookup, so the recorded value
                    // is the entity or asset code itself.
                    var barcodeField =
                        DetailSet.PresentationFields.Find(q => q.FieldId == c_Barcode) as BasePresentationField;

                    var destinationValue = DetailSet.PresentationFields.Find(q => q.FieldId == c_DestinationValue) as BasePresentationField;
                    var destinationField = DetailSet.PresentationFields.Find(q => q.FieldId == c_Destination) as BasePresentationField;
                    var sourceCode = DetailSet.PresentationFields.Find(q => q.FieldId == c_SourceCode) as BasePresentationField;

                    if (string.IsNullOrEmpty(barcodeField?.DisplayValue))
                    {
                        m_View.ShowSnackBar("Please scan a barcode first!");
                        return;
                    }
                    m_View.NotifyShowProgressDialog();

                    switch (destinationField.DisplayValue)
                    {
                        case "Asset":
                            var asset = ApplicationState.IsOnline
                                ? await Common.Sync.SyncManager.Instance.FetchMiniAssetByBarcode(value)
                                : m_Realm.All<LocalModel.Asset>()
                                    .FirstOrDefault(a => a.Barcode.Equals(value, Common.Settings.AppSettings.BarcodeStringComparison));

                            if (asset != null)
                            {
                                destinationValue.DisplayValue = asset.Description;
                                value = asset.Code;
                            }
                            else
                            {
                                destinationValue.ClearValue(true);
                                destinationValue.ErrorMessage = "Asset not found!";
                                value = string.Empty;
                            }                            
                            break;
                    }

                    // Here the equality check is skipped when the destination text is empty, for
                    // example after it was cleared because no asset was found.
                    if (string.Equals(sourceCode.DisplayValue, destinationValue.DisplayValue,
                            StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(destinationValue.DisplayValue))
                    {
                        destinationValue.ClearValue(true);
                        m_View.NotifyShowDialogAsync("Error", "The target must be different from the source", "OK",
                            string.Empty, MobileBase.IconType.Error);
                    }

                    m_View.NotifyDismissProgressDialog();
                }
                else if (field.FieldId.Equals(c_Destination) || field.FieldId.Equals(c_Source))
                {
                    // Type branch: it picks the value field that belongs to the changed type
                    // field. That field is cleared and removed, and a field of the new kind is
                    // inserted at the same index, so the form keeps its order.
                    var sourceOrDest =
                        field.FieldId.Equals(c_Destination)
                        ? DetailSet.PresentationFields.Find(q => q.FieldId == c_DestinationValue) as BasePresentationField
                        : DetailSet.PresentationFields.Find(q => q.FieldId == c_SourceCode) as BasePresentationField;

                    var index = DetailSet.PresentationFields.IndexOf(sourceOrDest);

                    sourceOrDest.ClearValue(true);
                    DetailSet.PresentationFields.RemoveAt(index);

                    // The value here is the Code of the chosen StockTransferEntityType, and it
                    // selects the kind of field that is inserted.
                    switch (value)
                    {
                        case "Location":

                            var locations =
                                new SelectableEntityPresentationField<LocalModel.Locations>(
                                    LocalModel.Configuration.GetRealmConfiguration());

                            // Reuses the fixed FieldId, so the value branches above,
                            // ActionClearUnPinnedFields and Validate still find the replacement
                            // field.
                            locations.FieldId = (field.FieldId.Equals(c_Destination))?c_DestinationValue:c_SourceCode;
                            locations.FieldType = "FieldType_SelectableEntity";
                            // Fields built here skip SetFieldProperties, so each case wires the
                            // picker, suggestion, barcode and value-change handlers itself and
                            // uses a fixed label instead of the Labeller.
                            locations.Label = "Location";
                            locations.EntityType = Entities.Locations.ToString();
                            locations.IsPinnable = true;
                            locations.IsMandatory = true;
                            locations.PickerSelected += PickerSelected;
                            locations.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance.GetFilteredSelectableEntityList<LocalModel.Locations>(_Value, Entities.Locations);
                            locations.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                            locations.BarcodeCaptured += Field_BarcodeCaptured;
                            locations.ValueChanged += FieldOnValueChanged;
                            DetailSet.PresentationFields.Insert(index, locations);

                            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(locations));
                            break;
                        case "People":
                            var people =
                                new SelectableEntityPresentationField<LocalModel.People>(
                                    LocalModel.Configuration.GetRealmConfiguration());

                            people.FieldId = (field.FieldId.Equals(c_Destination)) ? c_DestinationValue : c_SourceCode;
                            people.FieldType = "FieldType_SelectableEntity";
                            people.Label = "Person";
                            people.EntityType = Entities.People.ToString();
                            people.IsPinnable = true;
                            people.IsMandatory = true;
                            people.PickerSelected += PickerSelected;
                            people.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance
                                .GetFilteredSelectableEntityList<LocalModel.People>(_Value, Entities.People);
                            people.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                            people.BarcodeCaptured += Field_BarcodeCaptured;
                            people.ValueChanged += FieldOnValueChanged;
                            DetailSet.PresentationFields.Insert(index, people);

                            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(people));
                            break;
                        case "CostCentre":
                            var costCentre =
                                new SelectableEntityPresentationField<LocalModel.CostCentres>(
                                    LocalModel.Configuration.GetRealmConfiguration());

                            costCentre.FieldId = (field.FieldId.Equals(c_Destination)) ? c_DestinationValue : c_SourceCode;
                            costCentre.FieldType = "FieldType_SelectableEntity";
                            costCentre.Label = "Cost Centre";
                            costCentre.EntityType = Entities.CostCentres.ToString();
                            costCentre.IsPinnable = true;
                            costCentre.IsMandatory = true;
                            costCentre.PickerSelected += PickerSelected;
                            costCentre.GetCustomSuggestItems += (_Value, _Field) => Common.Sync.SyncManager.Instance
                                .GetFilteredSelectableEntityList<LocalModel.CostCentres>(_Value, Entities.CostCentres);
                            costCentre.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                            costCentre.BarcodeCaptured += Field_BarcodeCaptured;
                            costCentre.ValueChanged += FieldOnValueChanged;
                            DetailSet.PresentationFields.Insert(index, costCentre);

                            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(costCentre));
                            break;
                        // A plain text field with no picker: the user types or scans an asset
                        // barcode, and the value branch above resolves it to an asset.
                        case "Asset":
                            var asset =      
                                new SimplePresentationField();

                            asset.FieldId = (field.FieldId.Equals(c_Destination)) ? c_DestinationValue : c_SourceCode;
                            asset.FieldType = "FieldType_Text";
                            asset.Label = "Asset";
                            asset.IsPinnable = true;
                            asset.IsMandatory = true;
                            asset.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                            asset.BarcodeCaptured += Field_BarcodeCaptured;
                            asset.ValueChanged += FieldOnValueChanged;
                            DetailSet.PresentationFields.Insert(index, asset);
                        
                            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(asset));

                            break;
                        // Any other type code puts the same cleared field back at its position
                        // with its existing kind and subscribes its handlers.
                        default:
                            sourceOrDest.IsPinnable = true;
                            sourceOrDest.IsMandatory = true;
                            sourceOrDest.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
                            sourceOrDest.BarcodeCaptured += Field_BarcodeCaptured;
                            sourceOrDest.ValueChanged += FieldOnValueChanged;
                            DetailSet.PresentationFields.Insert(index, sourceOrDest);

                            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(sourceOrDest));
                            break;
                    }
                }
                else if ((field.FieldId.Equals(c_Quantity) && !string.IsNullOrEmpty(value)))
                {
                    // Quantity branch: rejects a transfer larger than the available quantity shown
                    // on the form.
                    var qtyAvailableField =
                        DetailSet.PresentationFields.Find(q => q.FieldId == c_QuantityAvailable) as
                            SimplePresentationField;

                    var quantityField =
                        DetailSet.PresentationFields.Find(q => q.FieldId == c_Quantity) as SimplePresentationField;

                    // Both values are parsed with the current culture, and text that does not
                    // parse counts as 0. For example, available "5" and entered "7" fails the
                    // check, while entered "abc" passes as 0.
                    double .TryParse(value, out var enteredQty);
                    double .TryParse(qtyAvailableField.DisplayValue, out var availableQty);

                    // A quantity that is too large is cleared and flagged, and the return keeps it
                    // out of m_UpdatedItems.
                    if (enteredQty > availableQty)
                    {
                        quantityField.ClearValue(true);
                        quantityField.ErrorMessage = "Quantity cannot be more than the available quantity";
                          m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(quantityField));

                        return;
                    }
                }

                // Records the final value under the field's id; the Contains check keeps the
                // refresh from using index -1 for a field that is no longer in the set.
                AddToUpdatedItems(fieldId, value);
                if (DetailSet.PresentationFields.Contains(field))
                    m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(field));
            }
            }
            catch (Exception e)
            {
                // Any failure in the lookups ends here: the message is logged and shown, and the
                // progress dialog is closed so it is not left open.
                Diagnostics.Log.Debug(e.Message);

                m_View.NotifyDismissProgressDialog();
                m_View.ShowSnackBar(e.Message);
            }
        }

        /// <summary>
        /// Writes a quantity as text into the available-quantity field, so 12.5 shows as "12.5" in
        /// the current culture; the quantity branch parses this text back for its check.
        /// </summary>
        private void ActionPopulateQuantity(double _Quantity)
        {
            Diagnostics.Log.Debug("StockTransferPresenter ActionPopulateQuantity ");

            var qtyField =
                DetailSet.PresentationFields.Find(q => q.FieldId == c_QuantityAvailable) as SimplePresentationField;

            if (qtyField != null)
            {
                qtyField.DisplayValue = _Quantity.ToString();
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(qtyField));
        }

        /// <summary>
        /// Public, so a view can also set the description; the field is written only when the text
        /// differs from what is shown.
        /// </summary>
        public void ActionPopulateDescription(string _Description)
        {
            Diagnostics.Log.Debug("StockTransferPresenter ActionPopulateDescription ");

            var descField =
                DetailSet.PresentationFields.Find(q => q.FieldId == c_Description) as SimplePresentationField;

            if (descField != null && !descField.DisplayValue.Equals(_Description))
            {
                descField.DisplayValue = _Description;
            }

            m_View.NotifyIndexOfDataSetChanged(DetailSet.PresentationFields.IndexOf(descField));
        }

        /// <summary>
        /// Adds or overwrites the entry for a field, so only the latest value of each field is
        /// sent. Because an entry is always present after the insert, the save button is shown on
        /// each recorded change.
        /// </summary>
        private void AddToUpdatedItems(string _Key, string _Value)
        {
            Diagnostics.Log.Debug("StockTransferPresenter AddToUpdatedItems Key-" + _Key + " = Value-" + _Value);

            if (_Key == c_Barcode) return; // don't want to include barcode in updates;

            if (m_UpdatedItems.ContainsKey(_Key))
            {
                m_UpdatedItems[_Key] = _Value;
            }
            else
            {
                m_UpdatedItems.Add(_Key, _Value);
            }

            if (m_UpdatedItems.Any()) m_View.SetSaveButtonVisibility(true);
        }

        /// <summary>
        /// Asks the view to start a scan for the field; the scan result comes back through
        /// Field_BarcodeCaptured.
        /// </summary>
        private void Field_BarcodeCaptureSelected(object _Sender, PresentationFieldEventArgs _E)
        {
            Diagnostics.Log.Debug("StockTransferPresenter Field_BarcodeCaptureSelected");

            m_View.ActionBarcodeCapture(_E.Field, _E.Position);
        }

        /// <summary>
        /// Fixed title for the toolbar.
        /// </summary>
        public string GetToolbarTitle()
        {
            Diagnostics.Log.Debug("StockTransferPresenter GetToolbarTitle");

            return "Stock Transfer";
        }

        /// <summary>
        /// Asks for confirmation before leaving only when there are recorded edits; the view
        /// navigates back only if the user confirms.
        /// </summary>
        public async void ActionDiscardChangesConfirmationAsync()
        {
            Diagnostics.Log.Debug("StockTransferPresenter ActionDiscardChangesConfirmationAsync");

            if (m_UpdatedItems.Any())
            {
                var title = PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(101);
                var message = PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(102);
                var confirmBtnTxt = PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(103);
                var cancelBtnTxt = PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(104);

                var response = await m_View.NotifyShowDialogAsync(title, message, confirmBtnTxt, cancelBtnTxt, MobileBase.IconType.Question);

                if (response) m_View.NavigateBack();
            }
            else
            {
                m_View.NavigateBack();
            }
        }

        /// <summary>
        /// Saves the recorded edits as one stock-move update. It returns false when validation
        /// fails or an exception is caught. It returns true when nothing had changed or the update
        /// went through the online or offline path, including when the server reports it as not
        /// processed.
        /// </summary>
        public async Task<bool> ActionSaveAsync()
        {
            Diagnostics.Log.Debug("StockTransferPresenter ActionSaveAsync");

            try
            {
                if (!Validate(out var error))
                {
                    // Refreshes all rows so the error messages set by Validate become visible.
                    m_View.NotifyDataSetChanged();

                    if (!string.IsNullOrEmpty(error))
                    {
                        m_View.ShowSnackBar(error);
                    }

                    return false;
                }

                if (m_UpdatedItems.Any())
                {
                    var now = DateTimeOffset.UtcNow;

                    // UTC ticks give a per-save phone code, which is used below to find the stored
                    // update again.
                    var phoneCode = now.Ticks.ToString();
                    // The stock's code is the entity, and the collected items travel with it.
                    var entityUpdate = new GalmeVio.UI.Mobile.UiEntityUpdate
                    {
                        EntityType = Entities.Stock.ToString(),
                        EntityCode = m_EntityCode,
                        PhoneCode = phoneCode,
                        User = ApplicationState.UserID,
                        ActualDateTime = now.ToString(),
                        Items = m_UpdatedItems,
                        PellerelAction = PelleRelAction.StockMove.ToString()
                };

                    var realm = Realms.Realm.GetInstance(LocalModel.Configuration.GetRealmConfiguration());

                    // The update is stored as pending inside a write transaction before any
                    // network call, so it stays in Realm whether the sync later succeeds or not.
                    using (var transaction = realm.BeginWrite())
                    {
                        var newEntityUpdate =
                            new LocalModel.EntityUpdate(entityUpdate) { RequestStatus = LocalModel.RequestStatusEnum.Pending };

                        // With update set to false, Realm's Add throws if a row with the same
                        // primary key already exists; the general catch below would then report
                        // it.
                        realm.Add(newEntityUpdate, false);

                        transaction.Commit();
                    }

                    if (ApplicationState.IsOnline)
                    {
                        m_View.NotifyShowProgressDialog();

                        Diagnostics.Log.Debug("StockTransferPresenter - ActionSaveAsync is valid, is on-line, send update");

                        // Find looks up by primary key, so this relies on EntityUpdate using the
                        // phone code as its key.
                        var update = realm.Find<LocalModel.EntityUpdate>(phoneCode);

                        var postEntityUpdate = update.ToServerEntityUpdate();

                        var result = await Common.Sync.SyncManager.Instance.SyncEntityUpdateAsync(postEntityUpdate, 
                            Common.Settings.AppSettings.Instance.UseLiveConnection);

                        // Counts as success when the server marks the update processed or returns
                        // an entity code.
                        if (result.IsProcessed || !string.IsNullOrEmpty(result.EntityCode))
                        {
                            m_View.ShowSnackBar(PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(96));

                            // Without pinned fields, only the recorded edits are dropped and the
                            // fields keep their text. With pinned fields, unpinned ones are
                            // cleared instead and m_UpdatedItems is kept.
                            if (!DetailSet.PresentationFields.Any(_Field => ((BasePresentationField)_Field).IsPinned))
                            {
                                m_UpdatedItems.Clear();
                            }
                            else
                            {
                                ActionClearUnPinnedFields();
                            }
                        }
                        else
                        {
                            m_View.ShowSnackBar(PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(98));
                        }
                    }
                    else
                    {
                        // Offline, the update object goes to the sync manager's offline path,
                        // typed on StockItem.
                        Common.Sync.SyncManager.Instance.OfflineUpdate<LocalModel.StockItem>(entityUpdate);

                        if (!DetailSet.PresentationFields.Any(_Field => ((BasePresentationField)_Field).IsPinned))
                        {
                            m_UpdatedItems.Clear();
                        }
                        else
                        {
                            ActionClearUnPinnedFields();
                        }
                    }

                    m_View.NotifyDataSetChanged();
                }
                else
                {
                    // Nothing was recorded, so nothing is stored; a labelled message is shown and
                    // the method still returns true.
                    m_View.ShowSnackBar(PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(99));
                }

                return true;
            }
            catch (Exceptions.GarveviaWebApiException e)
            {
                m_View.ShowSnackBar(e.Message);

                Diagnostics.Log.Debug(e.Message);
            }
            catch (Exception e)
            {
                m_View.ShowSnackBar(e.Message);

                Diagnostics.Log.Debug(e.Message);
            }
            finally
            {
                // Runs on every path, so a progress dialog opened for the online sync is always
                // closed.
                m_View.NotifyDismissProgressDialog();
            }

            return false;
        }

        /// <summary>
        /// After a save with pinned fields, it resets unpinned fields. Description, available
        /// quantity and both type fields are left alone. Re-raising ValueChanged on a pinned field
        /// sends it through FieldOnValueChanged again, which re-runs its lookup and records it
        /// again.
        /// </summary>
        private void ActionClearUnPinnedFields()
        {
            Diagnostics.Log.Debug("StockTransferPresenter ActionClearUnPinnedFields");

            foreach (BasePresentationField Field in DetailSet.PresentationFields)
            {
                if (Field.FieldId != c_Description 
                    && Field.FieldId != c_QuantityAvailable
                    && Field.FieldId != c_Source 
                    && Field.FieldId != c_Destination)
                {
                    if (!Field.IsPinned)
                    {
                        Field.ClearValue(false);
                    }
                    else
                    {
                        Field.OnValueChanged(); // this let's me clear the Barcode value but still hold it.
                    }
                }
            }
        }

        /// <summary>
        /// Checks that every mandatory field has display text. Each field's error is reset first,
        /// so errors from an earlier check disappear. Each missing field appends a line; with two
        /// missing fields labelled A and B, the result is "\nA - msg\nB - msg", starting with a
        /// newline.
        /// </summary>
        public bool Validate(out string _Error)
        {
            Diagnostics.Log.Debug("StockTransferPresenter Validate");

            var IsValid = true;
            _Error = string.Empty;

            foreach (FoundationPresentationField Field in DetailSet.PresentationFields)
            {
                Diagnostics.Log.Debug("...ID: " + Field.FieldId + " type: " + Field.FieldType + " ");

                if (Field is BasePresentationField BaseField)
                {
                    Diagnostics.Log.Debug(
                        $"...baseField IsMandatory: {BaseField.IsMandatory}  DisplayValue: {BaseField.DisplayValue} ");

                    BaseField.ErrorMessage = string.Empty;

                    // Only the display text is checked, so a field counts as filled whenever it
                    // shows any text.
                    if (BaseField.IsMandatory && string.IsNullOrEmpty(BaseField.DisplayValue))
                    {
                        BaseField.ErrorMessage = PelleRel.Common.LocalModel.Labeller.Get<LocalModel.MainMenuLabels>(88);

                        Diagnostics.Log.Debug("...baseField ErrorMessage " + BaseField.ErrorMessage);
                        IsValid = false;
                        _Error = _Error +"\n"+ BaseField.Label +" - "+ BaseField.ErrorMessage;
                    }
                }
            }

            Diagnostics.Log.Debug("Validate Error if any - " + _Error + " ");
            Diagnostics.Log.Debug("Validate ...FINISH ");

            return IsValid;
        }
    }
}
