/*
 * Builds the fields of the create and view screen for one entity. The constructor stores the
 * entity's codes, type and folder, opens a Realm instance, and calls InitialiseFields.
 * InitialiseFields creates or empties the seven presentation sets, then fills DetailSet through
 * the initialiser chosen by the canonical kind of the entity type. The ProblemType, Product and
 * AssetType initialisers each record the folder code in m_UpdatedItems. They read that type's
 * field config rows from Realm in Order, keep only rows marked DisplayOnNew, build a field for
 * each id they handle, label it and append it to DetailSet. OperationMode is worked out from which
 * codes are empty, and IsPinnable builds on it.
 */
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using PelleRel.Common.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;
using PelleRel.Common.Diagnostics;
using Xamarin.Essentials;

using GalmeVio;
using Android.App;
using BRARENEX.MobileBase.Interface;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        public bool ReadOnly { get; set; }
        readonly IEditView m_View;
        /// <summary>
        /// Not readonly. A null or empty code puts the screen in Create mode, as worked out in
        /// OperationMode.
        /// </summary>
        string m_EntityCode;
        /// <summary>
        /// For ProblemAction and WorkOrderAction kinds, an empty action code alone is enough for
        /// Create mode.
        /// </summary>
        readonly string m_ActionCode;
        readonly string m_EntityBarcode;
        readonly string m_EntityRfid;
        /// <summary>
        /// Raw spelling passed in by the caller. Every type decision reads it through
        /// m_TypeEntities rather than comparing this string directly.
        /// </summary>
        string m_EntityType;
        readonly string m_FolderCode;
        /// <summary>
        /// Filled by InitialiseProblemTypeFields from the stored problem type, before that object
        /// is swapped for a new one.
        /// </summary>
        string m_EntityDescription;

        /// <summary>
        /// Values keyed by property name through nameof. Each initialiser here adds FolderCode at
        /// its start.
        /// </summary>
        readonly Dictionary<string, string> m_UpdatedItems;
        readonly Dictionary<string, string> m_UpdatedBarcode;
        /// <summary>
        /// Opened once in the constructor and queried by every initialiser. A Realm instance is
        /// confined to the thread that opened it.
        /// </summary>
        readonly Realm m_Realm;
        /// <summary>
        /// Becomes true only at the end of InitialiseFields, after the type-specific initialiser
        /// has run.
        /// </summary>
        private bool m_IsInitialised;
        private Location m_Location = null;

        private ISelectableEntity m_SavedSelectable;

        /// <summary>
        /// IsUserDefinedField looks for these three substrings anywhere in a field id.
        /// </summary>
        private const string UserDefinedFieldStringKey = "UserKey";
        private const string UserDefinedFieldDateKey = "UserDate";
        private const string UserDefinedFieldCurrencyKey = "UserCurrency";

        public PresentationSet DetailSet { get; set; }
        public PresentationSet PresetSet { get; set; }
        public PresentationSet AttachmentSet { get; set; }
        public PresentationSet NotesSet { get; set; }
        public PresentationSet SafetySet { get; set; }
        public PresentationSet ServiceSet { get; set; }
        public PresentationSet ActionsSet { get; set; }

        /// <summary>
        /// Recomputed on every read: the name is resolved to an enum value, then folded to its
        /// canonical kind by EntityKind. Changing m_EntityType therefore changes every decision
        /// that reads this.
        /// </summary>
        GalmeVio.G.Entities m_TypeEntities => EntityKind(GalmeVio.HcGlobalTools.GetEntityTypeFromName(m_EntityType));

        /// <summary>
        /// The entity type under its first name: the screens and lists spell an entity type in several ways (Asset, Assets, ASSET, AssetMini, enp_Asset ...)
        /// </summary>
        /// <param name="_Type">The entity type as spelt by the caller</param>
        public static GalmeVio.G.Entities EntityKind(GalmeVio.G.Entities _Type)
        {
            // Folds each spelling variant to one canonical value. Any value without a case,
            // including values that are already canonical such as Asset, comes back unchanged
            // through default.
            switch (_Type)
            {
                case GalmeVio.G.Entities.ASSET: case GalmeVio.G.Entities.Assets: case GalmeVio.G.Entities.AssetMini: case GalmeVio.G.Entities.enp_Asset: return GalmeVio.G.Entities.Asset;
                case GalmeVio.G.Entities.PROBLEM: case GalmeVio.G.Entities.Problems: return GalmeVio.G.Entities.Problem;
                case GalmeVio.G.Entities.WORKORDER: case GalmeVio.G.Entities.WORK_ORDER: case GalmeVio.G.Entities.WorkOrders: return GalmeVio.G.Entities.WorkOrder;
                case GalmeVio.G.Entities.ACTION_PROBLEMS: case GalmeVio.G.Entities.PROBLEMACTION: case GalmeVio.G.Entities.PROBLEM_ACTIONS: case GalmeVio.G.Entities.ProblemActions: case GalmeVio.G.Entities.enp_ProblemAction: return GalmeVio.G.Entities.ProblemAction;
                case GalmeVio.G.Entities.ACTION_WORK_ORDERS: case GalmeVio.G.Entities.WORK_ORDER_ACTIONS: case GalmeVio.G.Entities.WorkOrderActions: case GalmeVio.G.Entities.enp_WorkOrderAction: return GalmeVio.G.Entities.WorkOrderAction;
                case GalmeVio.G.Entities.LOCATION: case GalmeVio.G.Entities.LocationMini: case GalmeVio.G.Entities.Locations: return GalmeVio.G.Entities.Location;
                case GalmeVio.G.Entities.PERSON: case GalmeVio.G.Entities.Person: case GalmeVio.G.Entities.PersonMini: case GalmeVio.G.Entities.Peoples: case GalmeVio.G.Entities.Persons: return GalmeVio.G.Entities.People;
                case GalmeVio.G.Entities.COST_CENTRE: case GalmeVio.G.Entities.CostCentreMini: case GalmeVio.G.Entities.CostCentres: return GalmeVio.G.Entities.CostCentre;
                case GalmeVio.G.Entities.PRODUCT: case GalmeVio.G.Entities.ProductMini: case GalmeVio.G.Entities.Products: return GalmeVio.G.Entities.Product;
                case GalmeVio.G.Entities.SUPPLIER: case GalmeVio.G.Entities.SupplierMini: case GalmeVio.G.Entities.Suppliers: return GalmeVio.G.Entities.Supplier;
                case GalmeVio.G.Entities.ASSET_TYPE: case GalmeVio.G.Entities.AssetTypes: return GalmeVio.G.Entities.AssetType;
                case GalmeVio.G.Entities.PROBLEM_TYPE: case GalmeVio.G.Entities.ProblemTypes: return GalmeVio.G.Entities.ProblemType;
                case GalmeVio.G.Entities.STOCK: case GalmeVio.G.Entities.StockMini: case GalmeVio.G.Entities.Stocks: return GalmeVio.G.Entities.Stock;
                case GalmeVio.G.Entities.STOCK_TYPE: case GalmeVio.G.Entities.StockTypes: return GalmeVio.G.Entities.StockType;
                case GalmeVio.G.Entities.STOCK_ITEM: case GalmeVio.G.Entities.StockItems: return GalmeVio.G.Entities.StockItem;
                default: return _Type;
            }
        }

        public Constants.OperationMode OperationMode
        {
            get
            {
                // Action kinds test the action code first. A ProblemAction with entity code "P1"
                // and an empty action code is Create. With entity code "P1" and action code "A1"
                // it is View. With an empty entity code it is still Create through the next check.
                if (m_TypeEntities == GalmeVio.G.Entities.ProblemAction
                    || m_TypeEntities == GalmeVio.G.Entities.WorkOrderAction)
                {
                    if (string.IsNullOrEmpty(m_ActionCode))
                    {
                        return Constants.OperationMode.Create;
                    }
                }
                // Every other kind is Create exactly when the entity code is null or empty;
                // otherwise it is View.
                if (string.IsNullOrEmpty(m_EntityCode))
                {
                    return Constants.OperationMode.Create;
                }
                return Constants.OperationMode.View;
            }
        }

        public bool IsPinnable
        {
            get
            {
                // True only when all four conditions hold: asset capture is on, the kind is Asset,
                // the mode is Create, and both barcode and RFID are empty. For example, a new
                // asset opened with barcode "123" is not pinnable.
                if (AppSettings.Instance.AssetCapture)
                {
                    if (m_TypeEntities == GalmeVio.G.Entities.Asset)
                    {
                        if (OperationMode == Constants.OperationMode.Create)
                        {
                            if (string.IsNullOrEmpty(m_EntityBarcode))
                            {
                                return string.IsNullOrEmpty(m_EntityRfid);
                            }
                        }
                    }
                }
                return false;
            }
        }

        public EditPresenter(IEditView _View, string _EntityCode, string _EntityBarcode, string _FolderCode, string _EntityType, string _ActionCode, bool _IsNewAuditAsset = false, string _EntityRfid = "")
        {
            // The RFID and audit flag are not part of this log line.
            Log.Debug("EditPresenter - ctor EntityType: " + _EntityType + " EntityCode: " + _EntityCode + " EntityBarcode: " + _EntityBarcode + " ActionCode: " + _ActionCode);
            m_View = _View;
            // All codes and the type must be assigned before the OperationMode log and
            // InitialiseFields, because both read m_EntityType through m_TypeEntities and read the
            // codes.
            m_EntityCode = _EntityCode;
            m_EntityBarcode = _EntityBarcode;
            m_EntityRfid = _EntityRfid;
            m_EntityType = _EntityType;
            m_FolderCode = _FolderCode;
            m_ActionCode = _ActionCode;
            IsNewAuditAsset = _IsNewAuditAsset;

            m_UpdatedItems = new Dictionary<string, string>();
            m_UpdatedBarcode = new Dictionary<string, string>();

            // Must be opened before InitialiseFields runs, since the initialisers query m_Realm.
            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            Log.Debug($"{nameof(EditPresenter)} - ctor {nameof(OperationMode)} {OperationMode}");

            // Fills the sets during construction, so the view can read DetailSet and the other
            // sets as soon as the presenter exists.
            InitialiseFields();
        }

        public bool IsNewAuditAsset { get; set; }
        public void ActionCreateAction()
        {
            Log.Debug("EditPresenter ActionCreateAction m_EntityType: " + m_EntityType);
            // Without a type there is no kind to choose an action entity from, so no action is
            // created.
            if (string.IsNullOrEmpty(m_EntityType)) return;

            GalmeVio.G.Entities typeEnum;
            // This literal string is treated as a Location, bypassing the name lookup. Location is
            // not WorkOrder, so it ends up with ProblemActions below.
            if (m_EntityType.Equals("FieldType_SelectableEntity"))
            {
                typeEnum = GalmeVio.G.Entities.Location;
            }
            else
            {
                typeEnum = m_TypeEntities;
            }

            // Only WorkOrder selects WorkOrderActions. Every other kind, such as Asset, Location
            // or Problem, passes ProblemActions to the view.
            var actionEntity = typeEnum == GalmeVio.G.Entities.WorkOrder
                ? GalmeVio.G.Entities.WorkOrderActions.ToString()
                : GalmeVio.G.Entities.ProblemActions.ToString();

            m_View.CreateAction(m_EntityCode, m_ActionCode, actionEntity);
        }

        public const string c_None = "None";

        /// <summary>
        /// On the first call each set is created with its name and SetType. On a later call the
        /// same set objects are kept and only their field lists are emptied, so anything still
        /// holding a set sees the new fields.
        /// </summary>
        protected void InitialiseFields()
        {
            Log.Debug("EditPresenter InitialiseFields  ");

            if (DetailSet == null)
            {
                DetailSet = new PresentationSet("Details", false);
                DetailSet.SetType = "setTypeDetails";
            }
            else
            {
                DetailSet.PresentationFields.Clear();
            }
            if (AttachmentSet == null)
            {
                AttachmentSet = new PresentationSet("Attachments", false);
                AttachmentSet.SetType = "setTypeAttachments";
            }
            else
            {
                AttachmentSet.PresentationFields.Clear();
            }
            if (NotesSet == null)
            {
                NotesSet = new PresentationSet("MoreText", false);
                NotesSet.SetType = "setTypeNotes";
            }
            else
            {
                NotesSet.PresentationFields.Clear();
            }
            if (SafetySet == null)
            {
                SafetySet = new PresentationSet("Safety", false);
                // Safety and Service use the same SetType value as NotesSet, so only their names
                // tell them apart.
                SafetySet.SetType = "setTypeNotes";
            }
            else
            {
                SafetySet.PresentationFields.Clear();
            }
            if (ServiceSet == null)
            {
                ServiceSet = new PresentationSet("Service", false);
                ServiceSet.SetType = "setTypeNotes";
            }
            else
            {
                ServiceSet.PresentationFields.Clear();
            }

            if (PresetSet == null)
            {
                PresetSet = new PresentationSet("Presets", false);
                PresetSet.SetType = "setTypePresets";
            }
            else
            {
                PresetSet.PresentationFields.Clear();
            }

            if (ActionsSet == null)
            {
                ActionsSet = new PresentationSet("Actions", false);
                ActionsSet.SetType = "setTypeActions";
            }
            else
            {
                ActionsSet.PresentationFields.Clear();
            }

            // Exactly one initialiser runs, picked by canonical kind. Kinds with no branch here,
            // such as StockType or StockItem, leave every set empty but still mark the presenter
            // initialised.
            if (m_TypeEntities == GalmeVio.G.Entities.Asset)
            {
                InitialiseAssetFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.AssetType)
            {
                InitialiseAssetTypeFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.Location)
            {
                InitialiseLocationFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.Problem)
            {
                InitialiseProblemFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.WorkOrder)
            {
                InitialiseWorkOrderFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.WorkOrderAction)
            {
                InitialiseWorkOrderActionFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.ProblemAction)
            {
                InitialiseProblemActionFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.People)
            {
                InitialisePeopleFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.Product)
            {
                InitialiseProductFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.CostCentre)
            {
                InitialiseCostCentreFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.Supplier)
            {
                InitialiseSupplierFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.ProblemType)
            {
                InitialiseProblemTypeFields();
            }
            else if (m_TypeEntities == GalmeVio.G.Entities.Stock)
            {
                InitialiseStockFields();
            }

            m_IsInitialised = true;
        }

        /// <summary>
        /// Initialize fields for ProblemType
        /// </summary>
        protected void InitialiseProblemTypeFields()
        {
            Log.Debug("EditPresenter InitialiseProblemTypeFields");
            // Looks up the stored problem type by entity code. When nothing matches, a new empty
            // object is used, so the description read next is that object's default.
            ProblemTypes problemType = m_Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == m_EntityCode) ?? new ProblemTypes();

            m_EntityDescription = problemType.Description;

            // In every mode other than Create, the object used to build fields is replaced by a
            // new one holding only the folder code. The description has already been taken, and
            // the preset class field then starts from this new object's PresetClassCode.
            if (OperationMode != Constants.OperationMode.Create)
            {
                problemType = new ProblemTypes();
                problemType.FolderCode = m_FolderCode;
            }

            // The folder code is recorded in every mode, before any field is built.
            m_UpdatedItems.Add(nameof(ProblemTypes.FolderCode), m_FolderCode);

            if (problemType != null)
            {
                IQueryable<ProblemTypesFieldConfig> theConfig = m_Realm.All<ProblemTypesFieldConfig>();

                // DetailSet follows the config's Order value. Rows not marked DisplayOnNew, and
                // ids without a case below, produce no field and are skipped.
                foreach (ProblemTypesFieldConfig fieldConfig in theConfig.OrderBy(f => f.Order))
                {
                    BasePresentationField thePresentationField = null;
                    if (fieldConfig.DisplayOnNew)
                    {
                        switch (fieldConfig.Id)
                        {
                            case ProblemTypesFieldConfig.Ids.description:
                                thePresentationField = new SimplePresentationField { IsMandatory = true };
                                break;
                            case ProblemTypesFieldConfig.Ids.presetclassname:
                                {
                                    // Built from the Realm configuration and the starting preset
                                    // class code. ProblemTypePresetClass_ValueChanged runs
                                    // whenever the user changes the choice.
                                    ListableEntityPresentationField<ProblemPresetClasses> oField = new ListableEntityPresentationField<ProblemPresetClasses>(
                                        Configuration.GetRealmConfiguration(),
                                        problemType.PresetClassCode);
                                    oField.ValueChanged += ProblemTypePresetClass_ValueChanged;
                                    thePresentationField = oField;
                                    break;
                                }
                        }
                    }

                    if (thePresentationField != null)
                    {
                        // Config properties are applied before the label is set. The label is
                        // looked up by the numeric value of the config id.
                        SetFieldProperties(thePresentationField, fieldConfig);

                        thePresentationField.Label = Labeller.Get<ProblemTypesFieldConfig>((int)fieldConfig.Id);
                        DetailSet.PresentationFields.Add(thePresentationField);
                    }
                }
            }
        }

        /// <summary>
        /// Initialize fields for Product
        /// </summary>
        protected void InitialiseProductFields()
        {
            Log.Debug("EditPresenter InitialiseProductFields");
            // Every branch below assigns a new Products object, so all fields start from empty
            // values. Only the non-Create branch also puts the folder code on the object.
            Products product = new Products();

            if (OperationMode != Constants.OperationMode.Create)
            {
                product = new Products();
                product.FolderCode = m_FolderCode;
            }
            else
            {
                product = new Products();
            }

            // Recorded regardless of mode, as in the other initialisers.
            m_UpdatedItems.Add(nameof(Products.FolderCode), m_FolderCode);

            if (product != null)
            {
                IQueryable<ProductsFieldConfig> theConfig = m_Realm.All<ProductsFieldConfig>();

                foreach (ProductsFieldConfig fieldConfig in theConfig.OrderBy(f => f.Order))
                {
                    BasePresentationField thePresentationField = null;
                    if (fieldConfig.DisplayOnNew)
                    {
                        switch (fieldConfig.Id)
                        {
                            case ProductsFieldConfig.Ids.assettypename:
                                {
                                    // Asset type picker that starts from the product's
                                    // AssetTypeCode and is mandatory. Choosing from the picker
                                    // goes through PickerSelected.
                                    SelectableEntityPresentationField<AssetTypes> oField = new SelectableEntityPresentationField<AssetTypes>(
                                        Configuration.GetRealmConfiguration(),
                                        product.AssetTypeCode, false);
                                    oField.EntityType = GalmeVio.G.Entities.AssetTypes.ToString();
                                    oField.PickerSelected += PickerSelected;
                                    oField.IsMandatory = true;
                                    // Suggestions come from SyncManager's filtered AssetTypes list
                                    // for the typed value. The field argument is not used.
                                    oField.GetCustomSuggestItems += (_Value, _Field) =>
                                    {
                                        return SyncManager.Instance.GetFilteredSelectableEntityList<AssetTypes>(_Value,
                                            GalmeVio.G.Entities.AssetTypes);
                                    };
                                    thePresentationField = oField;
                                    break;

                                }
                            case ProductsFieldConfig.Ids.description:
                                thePresentationField = new SimplePresentationField { IsMandatory = true };
                                break;
                            // Barcode is the one optional field for products.
                            case ProductsFieldConfig.Ids.barcode:
                                thePresentationField = new SimplePresentationField();
                                break;
                        }
                    }

                    if (thePresentationField != null)
                    {
                        SetFieldProperties(thePresentationField, fieldConfig);

                        thePresentationField.Label = Labeller.Get<ProductsFieldConfig>((int)fieldConfig.Id);
                        DetailSet.PresentationFields.Add(thePresentationField);
                    }
                }
            }

        }
        /// <summary>
        /// Initialize fields for AssetType
        /// </summary>
        protected void InitialiseAssetTypeFields()
        {
            Log.Debug("EditPresenter InitialiseAssetTypeFields");
            // Both branches create a new AssetTypes object, so every field starts empty whatever
            // the operation mode.
            AssetTypes assetType = null;

            if (OperationMode != Constants.OperationMode.Create)
            {
                assetType = new AssetTypes();
            }
            else
            {
                assetType = new AssetTypes();
            }

            // The folder code is recorded in every mode before the config rows are read.
            m_UpdatedItems.Add(nameof(AssetTypes.FolderCode), m_FolderCode);

            if (assetType != null)
            {

                IQueryable<AssetTypeFieldConfig> theConfig = m_Realm.All<AssetTypeFieldConfig>();

                foreach (AssetTypeFieldConfig fieldConfig in theConfig.OrderBy(f => f.Order))
                {
                    BasePresentationField thePresentationField = null;
                    if (fieldConfig.DisplayOnNew)
                    {
                        switch (fieldConfig.Id)
                        {
                            case AssetTypeFieldConfig.Ids.description:
                                thePresentationField = new SimplePresentationField { IsMandatory = true };
                                break;
                            // Estimated life is optional, while description is mandatory.
                            case AssetTypeFieldConfig.Ids.estimatedlife:
                                thePresentationField = new SimplePresentationField();
                                break;
                        }
                    }

                    if (thePresentationField != null)
                    {
                        SetFieldProperties(thePresentationField, fieldConfig);

                        thePresentationField.Label = Labeller.Get<AssetTypeFieldConfig>((int)fieldConfig.Id);
                        DetailSet.PresentationFields.Add(thePresentationField);
                    }
                }
            }
        }
        #region METHODS FOR EVIDENCE - CFM

        /// <summary>
        /// Return true if is an user defined field
        /// </summary>
        /// <param name="Id"></param>
        private bool IsUserDefinedField(string Id)
        {
            // The test is an ordinal, case-sensitive substring match anywhere in the id. For
            // example, "UserKey3" and "xUserDate" both return true, while "userkey3" returns
            // false. Id must not be null, since calling Contains on a null string throws.
            if (Id.Contains(UserDefinedFieldStringKey) || Id.Contains(UserDefinedFieldDateKey) || Id.Contains(UserDefinedFieldCurrencyKey))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
