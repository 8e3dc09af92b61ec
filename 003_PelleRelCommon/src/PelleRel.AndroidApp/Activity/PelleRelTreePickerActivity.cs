/*
 * Shows a tree picker for one kind of locally stored entity, such as locations, people or
 * suppliers, and lets the user pick an entry or add a new one. OnCreate reads the request extras
 * through IntentRequestData, maps the requested entity name to a lookup type, loads that type's
 * root folders from the local Realm store and hands them to a typed presenter. The refresh menu
 * item and the result of the add screen both reload the roots and rebuild the list adapter. The
 * add action opens EditActivity with request code 2, and OnActivityResult then selects the entity
 * code it returns. IntentRequestData and IntentResponseData hold the extra keys used to start this
 * picker and to carry a picked item back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.AndroidBase.TreePicker;
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using PelleRel.Common.LocalModel;
using static System.Enum;
using Permission = Android.Content.PM.Permission;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Presentation;
using Xamarin.Essentials;
using MobileBase;
using Realms;
using PelleRel.Common;
using PelleRel.Common.Settings;
using AndroidX.Core.Content;
using Entities = GalmeVio.G.Entities;

namespace PelleRel.AndroidApp.Activity {
    [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class PelleRelTreePickerActivity : TreePickerActivity {
        /// <summary>
        /// Taken from the "FieldType" extra. NavigateToEntityAdd may overwrite it with
        /// m_EntityType, and the new value then also steers the People check in
        /// UpdateRootSelectableItems.
        /// </summary>
        private string m_FieldType { get; set; }
        private IMenuItem AddButton { get; set; }
        /// <summary>
        /// The lookup type chosen once in OnCreate. It picks both the presenter's entity class and
        /// the roots that later refreshes reload.
        /// </summary>
        private Entities Type { get; set; }
        /// <summary>
        /// Holds only entries whose IsRootFolder is true. Each load replaces the list.
        /// </summary>
        private List<ISelectableEntity> m_RootSelectableItems { get; set; }

        protected override void OnCreate(Bundle _SavedInstanceState) {
            Log.Debug("PelleRelTreePickerActivity OnCreate m_EntityType : " + m_EntityType + " ");
            // The inherited m_ fields are filled from the intent before base.OnCreate runs at the
            // end of this method.
            IntentRequestData IntentRequestData = new IntentRequestData(Intent);
            m_Position = IntentRequestData.Position;
            m_SelectedCode = IntentRequestData.SelectedCode;
            m_FieldLabel = IntentRequestData.FieldLabel;
            m_FieldType = IntentRequestData.FieldType;
            m_EntityType = IntentRequestData.EntityType;
            m_MultiSelect = IntentRequestData.MultiSelect;
            m_SelectionType = IntentRequestData.SelectionType;
            var RealmConfiguration = Common.LocalModel.Configuration.GetRealmConfiguration();
            // This Realm instance goes to the presenter and is not disposed here.
            var Realm = Realms.Realm.GetInstance(RealmConfiguration);
            // The entity name passes through GetEntityTypeFromName and then LookupType, so a
            // screen asking for "Person" or "People" both arrive at PeopleLookup.
            Type = LookupType(HcGlobalTools.GetEntityTypeFromName(m_EntityType));
            switch (Type) {
                case Entities.AssetTypeLookup:
                    m_RootSelectableItems = Realm.All<AssetTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    // Each branch builds a presenter typed to the entity class whose roots it
                    // loaded, with an empty string as the third argument and the requested
                    // selection type.
                    m_Presenter = new PelleRelTreePickerPresenter<AssetTypes>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.CostCentreLookup:
                    m_RootSelectableItems = Realm.All<CostCentres>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<CostCentres>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.LocationLookup:
                    m_RootSelectableItems = Realm.All<Locations>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<Locations>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.PeopleLookup:
                    m_RootSelectableItems = Realm.All<People>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<People>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.ProductLookup:
                    m_RootSelectableItems = Realm.All<Products>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<Products>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.ProblemTypeLookup:
                    m_RootSelectableItems = Realm.All<ProblemTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<ProblemTypes>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.SupplierLookup:
                    m_RootSelectableItems = Realm.All<Suppliers>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<Suppliers>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                case Entities.StockTypeLookup:
                    m_RootSelectableItems = Realm.All<StockTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                    m_Presenter = new PelleRelTreePickerPresenter<StockTypes>(this, m_RootSelectableItems, Realm, "", m_SelectionType);
                    break;
                default:
                    break;
            }
            // Lets the presenter's refresh event reload the roots through OnRefreshClicked.
            m_Presenter.OnRefreshClicked += OnRefreshClicked;
            base.OnCreate(_SavedInstanceState);
        }

        /// <summary>
        /// The lookup entity type of the tree that holds entities of _Type (screens name them in several ways)
        /// </summary>
        private static Entities LookupType(Entities _Type) {
            // Both singular and plural kinds map to one lookup type. For example, Supplier and
            // Suppliers both give SupplierLookup. Any other kind returns _Type as passed in, not
            // the kind that EntityKind computed.
            switch (EditPresenter.EntityKind(_Type)) {
                case Entities.Location or Entities.Locations: return Entities.LocationLookup;
                case Entities.Person or Entities.People: return Entities.PeopleLookup;
                case Entities.CostCentre or Entities.CostCentres: return Entities.CostCentreLookup;
                case Entities.Product or Entities.Products: return Entities.ProductLookup;
                case Entities.Supplier or Entities.Suppliers: return Entities.SupplierLookup;
                case Entities.AssetType or Entities.AssetTypes: return Entities.AssetTypeLookup;
                case Entities.ProblemType or Entities.ProblemTypes: return Entities.ProblemTypeLookup;
                case Entities.StockType or Entities.StockTypes: return Entities.StockTypeLookup;
                default: return _Type;
            }
        }

        /// <summary>
        /// Reloads the roots for the current Type from a fresh Realm instance, rebuilds the
        /// presenter's RootTreePickerFields from them, then puts a new TreePickerAdapter on the
        /// recycler view in place of the old one.
        /// </summary>
        private void UpdateRootSelectableItems() {
            Log.Debug("PelleRelTreePickerActivity UpdateRootSelectableItems ");
            var RealmConfiguration = Common.LocalModel.Configuration.GetRealmConfiguration();
            var Realm = Realms.Realm.GetInstance(RealmConfiguration);
            if (Type == Entities.AssetTypeLookup) {
                m_RootSelectableItems = Realm.All<AssetTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.CostCentreLookup) {
                m_RootSelectableItems = Realm.All<CostCentres>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.LocationLookup) {
                m_RootSelectableItems = Realm.All<Locations>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            }
            // This check is a separate if, not part of the chain above. So a field type of
            // Engineer, Caller or Owner loads People roots even when an earlier branch has already
            // loaded roots of another type.
            if (Type == Entities.PeopleLookup || m_FieldType == "Engineer" || m_FieldType == "Caller" || m_FieldType == "Owner") {
                m_RootSelectableItems = Realm.All<People>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.ProductLookup) {
                m_RootSelectableItems = Realm.All<Products>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.ProblemTypeLookup) {
                m_RootSelectableItems = Realm.All<ProblemTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.SupplierLookup) {
                m_RootSelectableItems = Realm.All<Suppliers>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            } else if (Type == Entities.StockTypeLookup) {
                m_RootSelectableItems = Realm.All<StockTypes>().Where(l => l.IsRootFolder).ToList<ISelectableEntity>();
                m_Presenter.RootTreePickerFields = m_Presenter.CreateTreePickerFields(m_RootSelectableItems);
            }
            // The adapter is built from RootTreePickerFields as it stands now. If no branch
            // matched, these are the fields the presenter already had.
            m_TreeViewAdapter = new TreePickerAdapter(m_Presenter.RootTreePickerFields);
            m_RecyclerView.SetAdapter(m_TreeViewAdapter);
        }

        /// <summary>
        /// Reloads the roots first, then asks the presenter to report that its data changed.
        /// </summary>
        private void OnRefreshClicked(object _Sender, EventArgs _E) {
            Log.Debug("PelleRelTreePickerActivity OnRefreshClicked");
            UpdateRootSelectableItems();
            m_Presenter.NotifyDataSetChanged();
        }

        protected override void OnActivityResult(int _RequestCode, [Android.Runtime.GeneratedEnum] Android.App.Result _ResultCode, Intent _Data) {

            Log.Debug("PelleRelTreePickerActivity" + " " + "OnActivityResult" + " " + "_RequestCode: " + _RequestCode);

            // Any result that carries data is treated as a newly saved entity, whatever its
            // request code or result code. The roots are reloaded before selecting, so a
            // just-added entry is present when SelectEntity looks up its code.
            if (_Data != null) {
                // The returned data is read with EditActivity's response type, not this class's
                // IntentResponseData.
                EditActivity.IntentResponseData data = new EditActivity.IntentResponseData(_Data);
                UpdateRootSelectableItems();
                m_SelectedCode = data.EntityCode;
                m_Presenter.SelectEntity(data.EntityCode);
            }
            base.OnActivityResult(_RequestCode, _ResultCode, _Data);
        }

        public override bool OnCreateOptionsMenu(IMenu _Menu) {
            Log.Debug("PelleRelTreePickerActivity OnCreateOptionsMenu ");
            MenuInflater.Inflate(Resource.Menu.menu_pellerel_treepicker, _Menu);
            return true;
        }

        public override bool OnPrepareOptionsMenu(IMenu _Menu) {
            Log.Debug("PelleRelTreePickerActivity OnPrepareOptionsMenu");
            // While offline, the refresh item is hidden. Nothing here makes it visible again.
            if (!ApplicationState.IsOnline) {
                if (_Menu != null) {
                    _Menu.FindItem(Resource.Id.RefreshButton)?.SetVisible(false);
                }
            }
            return base.OnPrepareOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _MenuItem) {
            Log.Debug("PelleRelTreePickerActivity OnOptionsItemSelected ");
            switch (_MenuItem.ItemId) {
                // The up button ends the picker with a Canceled result and no data.
                case Android.Resource.Id.Home:
                    SetResult(Result.Canceled);
                    Finish();
                    return true;
                case Resource.Id.AddButton:
                    m_Presenter.ActionAddSelected();
                    return true;
                case Resource.Id.RefreshButton:
                    m_Presenter.ActionRefreshClicked();
                    return true;
                default:
                    return base.OnOptionsItemSelected(_MenuItem);
            }
        }

        /// <summary>
        /// Opens EditActivity with an empty entity code to create a new entity, passing
        /// _SuggestedParentCode as the related item code.
        /// </summary>
        public override void NavigateToEntityAdd(string _SuggestedParentCode) {
            Log.Debug(@"PelleRelTreePickerActivity NavigateToEntityAdd m_EntityType: " + m_EntityType + " m_FieldType: " + m_FieldType);
            // When neither the field type nor the entity type is known, the method only logs the
            // labelled error and opens nothing.
            if (string.IsNullOrEmpty(m_FieldType) && string.IsNullOrEmpty(m_EntityType)) {
                string ResourceLabel = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.Ids.errorunknownaddentitytype);
                Log.Debug(@"PelleRelTreePickerActivity NavigateToEntityAdd " + ResourceLabel);
                return;
            }
            // An empty field type, or the generic "FieldType_SelectableEntity", is replaced by the
            // entity type. The field keeps the new value after this call returns.
            if (string.IsNullOrEmpty(m_FieldType)) {
                m_FieldType = m_EntityType;
            } else if (m_FieldType.Equals("FieldType_SelectableEntity")) {
                m_FieldType = m_EntityType;
            }
            // Adding a stock type is refused with a short toast when the server build number is
            // below 923. Only a field type that equals the enum name "StockTypeLookup" is checked.
            if (m_FieldType == Entities.StockTypeLookup.ToString() && AppSettings.Instance.ServerBuildNumber < 923) {
                Toast.MakeText(this, "Not supported", ToastLength.Short).Show();
                return;
            }
            EditActivity.IntentRequestData IntentData = new EditActivity.IntentRequestData() {
                EntityCode = "",
                EntityType = m_FieldType,
                RelatedItemCode = _SuggestedParentCode
            };
            // Request code 2 is used here, but OnActivityResult does not check the request code.
            StartActivityForResult(IntentData.CreateIntent(this), 2);
        }

        /// <summary>
        /// The overload with no parent code does nothing in this activity.
        /// </summary>
        public override void NavigateToEntityAdd() { }

        /// <summary>
        /// The extras that start this picker. CreateIntent writes the same keys the Intent
        /// constructor reads, so a request survives the round trip.
        /// </summary>
        internal class IntentRequestData {
            public string FieldType { get; set; }
            public string EntityType { get; set; }
            public string FieldLabel { get; set; }
            public string SelectedCode { get; set; }
            public bool MultiSelect { get; set; }
            public int Position { get; set; }
            public TreeSelectionType SelectionType { get; set; }

            public IntentRequestData() {
            }
            public IntentRequestData(Intent _Intent) {
                FieldType = _Intent.GetStringExtra("FieldType");
                EntityType = _Intent.GetStringExtra("EntityType");
                FieldLabel = _Intent.GetStringExtra("FieldLabel");
                SelectedCode = _Intent.GetStringExtra("SelectedCode");
                MultiSelect = _Intent.GetBooleanExtra("MultiSelect", false);
                // SelectionType travels as the enum member name. Enum.Parse throws if the extra is
                // missing or is not a member name of TreeSelectionType.
                SelectionType = (TreeSelectionType)Parse(typeof(TreeSelectionType), _Intent.GetStringExtra("SelectionType"));
                // Position falls back to -1 when the extra is absent.
                Position = _Intent.GetIntExtra("Position", -1);
            }
            public Intent CreateIntent(Context _Context) {
                // Targets this activity class, so the extras go to its OnCreate.
                Intent OutboundIntent = new Intent(_Context, typeof(PelleRelTreePickerActivity));
                OutboundIntent.PutExtra("FieldType", FieldType);
                OutboundIntent.PutExtra("EntityType", EntityType);
                OutboundIntent.PutExtra("FieldLabel", FieldLabel);
                OutboundIntent.PutExtra("SelectedCode", SelectedCode);
                OutboundIntent.PutExtra("MultiSelect", MultiSelect);
                // Sent as the name so that the constructor's Enum.Parse can read it back.
                OutboundIntent.PutExtra("SelectionType", SelectionType.ToString());
                OutboundIntent.PutExtra("Position", Position);
                return OutboundIntent;
            }
        }

        /// <summary>
        /// The extras that describe a picked item: its field type, entity type, code, display text
        /// and position.
        /// </summary>
        internal class IntentResponseData {
            public string ItemFieldType { get; set; }
            public string ItemEntityType { get; set; }
            public string SelectedItemCode { get; set; }
            public string SelectedItemDisplayValue { get; set; }
            public int Position { get; set; }

            public IntentResponseData() {
            }
            public IntentResponseData(Intent _Intent) {
                ItemFieldType = _Intent.GetStringExtra("ItemFieldType");
                ItemEntityType = _Intent.GetStringExtra("ItemEntityType");
                SelectedItemCode = _Intent.GetStringExtra("SelectedItemCode");
                SelectedItemDisplayValue = _Intent.GetStringExtra("SelectedItemDisplayValue");
                // Position falls back to -1 when the extra is absent, the same default as the
                // request.
                Position = _Intent.GetIntExtra("Position", -1);
            }
            public Intent CreateIntent() {
                // The intent has no target class, so it only carries these extras.
                Intent OutboundIntent = new Intent();
                OutboundIntent.PutExtra("ItemFieldType", ItemFieldType);
                OutboundIntent.PutExtra("ItemEntityType", ItemEntityType);
                OutboundIntent.PutExtra("SelectedItemCode", SelectedItemCode);
                OutboundIntent.PutExtra("SelectedItemDisplayValue", SelectedItemDisplayValue);
                OutboundIntent.PutExtra("Position", Position);
                return OutboundIntent;
            }
        }
    }
}
