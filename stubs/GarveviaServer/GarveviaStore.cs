// Replacement of the GarveVia server: the in-memory data loaded from seed.json, with its lookups, work group domain, searches and pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GalmeVio.Model;
using GalmeVio.UI.Mobile;
using Newtonsoft.Json;

namespace Garvevia.Server
{
    /// <summary>A user of the server: login id, password and the security profile sent at login.</summary>
    public class SeedUser
    {
        public string UserId { get; set; }
        public string Password { get; set; }
        public UserSecurity Security { get; set; }
    }

    /// <summary>A work group: the location folders (or locations) whose records its users may see.</summary>
    public class SeedWorkGroup
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public List<string> Locations { get; set; } = new List<string>();
    }

    /// <summary>Core data sent by api/OffLine/GetMeta.</summary>
    public class SeedMeta
    {
        public List<StdListType> StdLists { get; set; } = new List<StdListType>();
        public List<UIAssetUnits> UnitTypes { get; set; } = new List<UIAssetUnits>();
        public List<UIEscalation> ProblemEscalations { get; set; } = new List<UIEscalation>();
        public List<UIEscalation> EscalationStatuses { get; set; } = new List<UIEscalation>();
        public List<UIShortListItem> Shortlists { get; set; } = new List<UIShortListItem>();
        public List<UiPresetClass> AssetPresetClasses { get; set; } = new List<UiPresetClass>();
        public List<UiPresetClass> ProblemPresetClasses { get; set; } = new List<UiPresetClass>();
        public List<UiPresetClass> WorkOrderPresetClasses { get; set; } = new List<UiPresetClass>();
    }

    /// <summary>Server settings of the seed (the build number comes from the configuration).</summary>
    public class SeedSettings
    {
        public string SoftwareProductVersion { get; set; } = "9.2.5";
        public string SoftwareMajorVersion { get; set; } = "9";
        public string SoftwareMinorVersion { get; set; } = "2";
        public bool IsBetaSoftware { get; set; }
        public string ApiVersion { get; set; } = "1.0";
        public string SerialNumber { get; set; } = "0001";
        public int MaxUploadBytes { get; set; } = 2000000;
    }

    /// <summary>The content of seed.json.</summary>
    public class SeedData
    {
        public SeedSettings Settings { get; set; } = new SeedSettings();
        public List<SeedUser> Users { get; set; } = new List<SeedUser>();
        public List<SeedWorkGroup> WorkGroups { get; set; } = new List<SeedWorkGroup>();
        public Dictionary<string, List<UIFolder>> Folders { get; set; } = new Dictionary<string, List<UIFolder>>();
        public List<UiLocationMini> Locations { get; set; } = new List<UiLocationMini>();
        public List<UiPeopleMini> People { get; set; } = new List<UiPeopleMini>();
        public List<UiCostCentreMini> CostCentres { get; set; } = new List<UiCostCentreMini>();
        public List<UiProductsMini> Products { get; set; } = new List<UiProductsMini>();
        public List<UiSupplierMini> Suppliers { get; set; } = new List<UiSupplierMini>();
        public List<UiAssetTypeMini> AssetTypes { get; set; } = new List<UiAssetTypeMini>();
        public List<UIFolderLeaf> ProblemTypes { get; set; } = new List<UIFolderLeaf>();
        public List<UIFolderLeaf> StockTypes { get; set; } = new List<UIFolderLeaf>();
        public List<UiAssetMini> Assets { get; set; } = new List<UiAssetMini>();
        public List<UIAssetUnitsMini> AssetUnits { get; set; } = new List<UIAssetUnitsMini>();
        public List<UiProblemMini> Problems { get; set; } = new List<UiProblemMini>();
        public List<UiWorkOrderMini> WorkOrders { get; set; } = new List<UiWorkOrderMini>();
        public List<UiStockMini> Stock { get; set; } = new List<UiStockMini>();
        public List<UiStockItemMini> StockItems { get; set; } = new List<UiStockItemMini>();
        public List<UITask> Tasks { get; set; } = new List<UITask>();
        public List<ModelData> Deleted { get; set; } = new List<ModelData>();
        public SeedMeta Meta { get; set; } = new SeedMeta();
        public Dictionary<string, Dictionary<string, string>> Labels { get; set; } = new Dictionary<string, Dictionary<string, string>>();
    }

    /// <summary>A folder tree: its folders and its leaves, the aggregate keys and the HcType the client reads.</summary>
    public class Tree
    {
        public string Name, FolderKey, LeafKey, HcType, Prefix;
        public List<UIFolder> Folders;
        public IList Leaves;
        public Type LeafType;
    }

    /// <summary>A file uploaded to an asset, problem or work order.</summary>
    public class StoredFile
    {
        public string Kind, EntityCode, Name;
        public int FileCode;
        public byte[] Data;
    }

    /// <summary>A job posted through JobsUpdate and its last status.</summary>
    public class Job
    {
        public string UserId;
        public UiEntityUpdate Update;
        public UiEntityUpdateStatus Status;
    }

    /// <summary>An error applying a job; its message becomes the job's LastError.</summary>
    public class JobException : Exception
    {
        public JobException(string _Message) : base(_Message) { }
    }

    /// <summary>
    /// The server's data and the rules the routes apply to it. Every public member is called under a lock on the store.
    /// </summary>
    public partial class GarveviaStore
    {
        public const int NotFound = 0, InDomain = 1, OutsideDomain = 2; // G.IsRecordInUserDomain as integers

        public SeedData Data { get; }
        public string SoftwareBuildNumber { get; }
        public Dictionary<string, Tree> Trees { get; } = new Dictionary<string, Tree>();

        readonly Dictionary<string, SeedUser> m_Sessions = new Dictionary<string, SeedUser>();
        readonly Dictionary<object, DateTime> m_Changed = new Dictionary<object, DateTime>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<string, string> m_Aliases = new Dictionary<string, string>();
        readonly List<StoredFile> m_Files = new List<StoredFile>();
        readonly List<Job> m_Jobs = new List<Job>();
        int m_LastJob;

        public GarveviaStore(string _SeedPath, string _SoftwareBuildNumber)
        {
            Data = JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(_SeedPath));
            SoftwareBuildNumber = _SoftwareBuildNumber;

            AddTree("Locations", "LocationFolders", "Locations", "Location", "L", Data.Locations, "location", "locations", "ln", "locationmini", "worklocations");
            AddTree("People", "PeopleFolders", "People", "People", "P", Data.People, "people", "person", "pp", "personmini", "engineer", "caller", "owner");
            AddTree("CostCentre", "CostCentreFolders", "CostCentre", "CostCentre", "CC", Data.CostCentres, "costcentre", "costcentres", "cc", "costcentremini");
            AddTree("Product", "ProductFolders", "Product", "Product", "PD", Data.Products, "product", "products", "pd", "productmini");
            AddTree("SupplierType", "SupplierTypeFolders", "SupplierType", "Supplier", "SU", Data.Suppliers, "suppliertype", "supplier", "suppliers", "su", "suppliermini");
            AddTree("AssetType", "AssetTypeFolders", "AssetType", "AssetType", "AT", Data.AssetTypes, "assettype", "assettypes", "at");
            AddTree("ProblemType", "ProblemTypeFolders", "ProblemType", "ProblemType", "PT", Data.ProblemTypes, "problemtype", "problemtypes", "rt");
            AddTree("StockItemType", "StockTypeFolders", "StockItemType", "StockType", "ST", Data.StockTypes, "stockitemtype", "stocktype", "stocktypes", "yt");
            AddAliases("Asset", "asset", "assets", "ae", "assetmini");
            AddAliases("Problem", "problem", "problems", "he");
            AddAliases("WorkOrder", "workorder", "workorders", "wo");
            AddAliases("ProblemAction", "problemaction", "problemactions", "actionproblems", "ha");
            AddAliases("WorkOrderAction", "workorderaction", "workorderactions", "actionworkorders", "wc");
            AddAliases("Stock", "stock", "sk", "stockmini");
            AddAliases("StockItem", "stockitem", "stockitems", "si");
            AddAliases("StockAndItems", "stockanditems");

            foreach (var asset in Data.Assets) Normalise(asset);
            foreach (var problem in Data.Problems) Normalise(problem);
            foreach (var workOrder in Data.WorkOrders) Normalise(workOrder);
            foreach (var leaf in Trees.Values.SelectMany(t => t.Leaves.Cast<object>())) Normalise(leaf);
            foreach (var list in Data.Meta.StdLists) list.Children ??= new List<StdListItem>();
            foreach (var item in Data.StockItems.Where(i => i.QuantityOnHand == 0)) item.QuantityOnHand = item.Quantity;
        }

        void AddTree(string _Name, string _FolderKey, string _LeafKey, string _HcType, string _Prefix, IList _Leaves, params string[] _Aliases)
        {
            Data.Folders.TryGetValue(_Name, out var folders);
            Trees[_Name] = new Tree
            {
                Name = _Name, FolderKey = _FolderKey, LeafKey = _LeafKey, HcType = _HcType, Prefix = _Prefix,
                Folders = folders ?? new List<UIFolder>(), Leaves = _Leaves, LeafType = _Leaves.GetType().GetGenericArguments()[0]
            };
            AddAliases(_Name, _Aliases);
        }

        void AddAliases(string _Kind, params string[] _Aliases)
        {
            foreach (var alias in _Aliases) m_Aliases[alias] = _Kind;
        }

        /// <summary>The kind of entity a client name stands for (Asset, Problem, ..., or a tree name), or null.</summary>
        public string Kind(string _Name)
        {
            var key = new string((_Name ?? "").Where(char.IsLetter).ToArray()).ToLowerInvariant();
            return m_Aliases.TryGetValue(key, out var kind) ? kind : null;
        }

        public Tree TreeOf(string _Name)
        {
            var kind = Kind(_Name);
            return kind != null && Trees.TryGetValue(kind, out var tree) ? tree : null;
        }

        /// <summary>Gives every list the client iterates a value, so that it never reads null.</summary>
        static void Normalise(object _Entity)
        {
            foreach (var name in new[] { "Presets", "GlobalPresets", "Files", "Actions", "StockItems" })
            {
                var prop = Prop(_Entity, name);
                if (prop != null && prop.CanWrite && prop.GetValue(_Entity) == null)
                    prop.SetValue(_Entity, Activator.CreateInstance(prop.PropertyType));
            }
            foreach (var name in new[] { "Presets", "GlobalPresets" })
                if (Prop(_Entity, name)?.GetValue(_Entity) is List<UiPresetAnswerMiniData> answers)
                    answers.ForEach(a => a.EntityCode = Str(_Entity, "Code"));
            if (_Entity is UiProblemMini problem)
                foreach (var action in problem.Actions) { action.EntityCode = problem.Code; action.ActionParts ??= new List<UiActionPartsMini>(); }
            if (_Entity is UiWorkOrderMini workOrder)
                foreach (var action in workOrder.Actions) { action.EntityCode = workOrder.Code; action.ActionParts ??= new List<UiActionPartsMini>(); }
        }

        #region sessions

        public SeedUser Login(string _UserId, string _Password, out string _Token)
        {
            _Token = null;
            var user = Data.Users.FirstOrDefault(u => Eq(u.UserId, _UserId?.Trim()));
            if (user == null || user.Password != _Password) return null;
            _Token = Guid.NewGuid().ToString("N").ToUpperInvariant();
            m_Sessions[_Token] = user;
            return user;
        }

        /// <summary>The user whose token is given; the UID, when sent, must be that user.</summary>
        public SeedUser Session(string _Uid, string _Token)
        {
            if (string.IsNullOrEmpty(_Token) || !m_Sessions.TryGetValue(_Token, out var user)) return null;
            return string.IsNullOrEmpty(_Uid) || Eq(_Uid, user.UserId) ? user : null;
        }

        public UserSecurity Security(SeedUser _User)
        {
            var security = _User.Security;
            security.SoftwareBuildNumber = SoftwareBuildNumber;
            security.SoftwareProductVersion = Data.Settings.SoftwareProductVersion;
            security.SoftwareMajorVersion = Data.Settings.SoftwareMajorVersion;
            security.SoftwareMinorVersion = Data.Settings.SoftwareMinorVersion;
            security.IsBetaSoftware = Data.Settings.IsBetaSoftware;
            return security;
        }

        #endregion

        #region work group domain and trees

        /// <summary>Whether a location is in the user's work group (an entity without a location is everyone's).</summary>
        public bool InUserDomain(SeedUser _User, string _LocationCode)
        {
            if (_User == null || string.IsNullOrEmpty(_LocationCode)) return true;
            var workGroup = Data.WorkGroups.FirstOrDefault(w => Eq(w.Code, _User.Security?.HcWorkGroupCode));
            return workGroup == null || workGroup.Locations.Any(l => Eq(l, _LocationCode)) || UnderFolder(Trees["Locations"], _LocationCode, workGroup.Locations);
        }

        public bool InUserDomain(SeedUser _User, object _Entity) =>
            _Entity is UiLocationMini location ? InUserDomain(_User, location.Code) : InUserDomain(_User, Str(_Entity, "LocationCode"));

        /// <summary>Whether a leaf (or folder) of a tree lies under one of the folders given.</summary>
        public static bool UnderFolder(Tree _Tree, string _Code, ICollection<string> _FolderCodes)
        {
            if (_FolderCodes == null || _FolderCodes.Count == 0 || string.IsNullOrEmpty(_Code)) return false;
            var leaf = _Tree.Leaves.Cast<object>().FirstOrDefault(l => Eq(Str(l, "Code"), _Code));
            var folderCode = leaf != null ? Str(leaf, "FolderCode") : _Code;
            for (int depth = 0; !string.IsNullOrEmpty(folderCode) && depth < 50; depth++)
            {
                if (_FolderCodes.Any(f => Eq(f, folderCode))) return true;
                folderCode = _Tree.Folders.FirstOrDefault(f => Eq(f.Code, folderCode))?.ParentFolderCode;
            }
            return false;
        }

        /// <summary>Whether a code passes a filter set: no codes nor folders given, or one of the codes, or under one of the folders.</summary>
        public static bool Matches(string _Code, List<string> _Codes, List<string> _Folders = null, Tree _Tree = null)
        {
            if ((_Codes == null || _Codes.Count == 0) && (_Folders == null || _Folders.Count == 0)) return true;
            return (_Codes != null && _Codes.Any(c => Eq(c, _Code))) || (_Tree != null && UnderFolder(_Tree, _Code, _Folders));
        }

        public string LeafName(string _Tree, string _Code) =>
            string.IsNullOrEmpty(_Code) ? null : Str(Trees[_Tree].Leaves.Cast<object>().FirstOrDefault(l => Eq(Str(l, "Code"), _Code)), "Description");

        public UIFolder FolderOut(Tree _Tree, UIFolder _Folder, bool _WithChildren)
        {
            var folder = Copy<UIFolder>(_Folder);
            folder.HcType = _Tree.HcType;
            folder.ParentFolder ??= _Tree.Folders.FirstOrDefault(f => Eq(f.Code, _Folder.ParentFolderCode))?.Description;
            var children = _Tree.Folders.Where(f => f != _Folder && Eq(f.ParentFolderCode, _Folder.Code)).ToList();
            folder.HasChildFolders = children.Any();
            folder.ItemCount = _Tree.Leaves.Cast<object>().Count(l => Eq(Str(l, "FolderCode"), _Folder.Code));
            folder.Children = _WithChildren ? children.Select(c => FolderOut(_Tree, c, false)).ToList() : new List<UIFolder>();
            return folder;
        }

        public UIFolderLeaf LeafOut(Tree _Tree, object _Leaf)
        {
            var leaf = Copy<UIFolderLeaf>(_Leaf);
            leaf.HcType = _Tree.HcType;
            leaf.FolderId = _Tree.Folders.FirstOrDefault(f => Eq(f.Code, leaf.FolderCode))?.FolderID ?? 0;
            return leaf;
        }

        #endregion

        #region change dates and pages

        public void Touch(object _Entity) => m_Changed[_Entity] = DateTime.Now;

        /// <summary>Parses the client's lastChangeDate (phone local time, yyyy-MM-dd HH:mm:ss); empty means everything.</summary>
        public static DateTime? Since(string _LastChangeDate) =>
            DateTime.TryParse(_LastChangeDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;

        public bool ChangedSince(object _Entity, DateTime? _Since) =>
            _Since == null || (m_Changed.TryGetValue(_Entity, out var changed) && changed >= _Since.Value);

        /// <summary>Page _Page (0-based) of _PageSize records; a page size of 0 or less gives all records.</summary>
        public static McPageData<T> Page<T>(IEnumerable<T> _Items, int _Page, int _PageSize)
        {
            var all = _Items.ToList();
            var size = _PageSize > 0 ? _PageSize : Math.Max(all.Count, 1);
            return new McPageData<T>
            {
                TotalRecords = all.Count,
                TotalPages = (all.Count + size - 1) / size,
                CurrentPage = _Page,
                PageSize = _PageSize,
                ServerDateTime = DateTime.Now.ToString("yyyy'-'MM'-'dd HH:mm:ss", CultureInfo.InvariantCulture),
                Data = all.Skip(Math.Max(_Page, 0) * size).Take(size).ToList()
            };
        }

        /// <summary>Orders by the column of an "ORDER BY S_Column ASC|DESC" clause, by code when there is none.</summary>
        public static IEnumerable<T> Ordered<T>(IEnumerable<T> _Items, string _OrderByClause)
        {
            var words = (_OrderByClause ?? "").Replace("ORDER BY", "", StringComparison.OrdinalIgnoreCase).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var column = words.Length > 0 ? words[0] : "Code";
            column = column.Length > 2 && column[1] == '_' ? column.Substring(2) : column;
            column = column switch
            {
                "CreateDate" => "CreationDate", "AuditLastDate" => "LastAuditDate", "DateReg" => "DateRaised",
                "Summary" => "Description", "Priority" => "PriorityCode", _ => column
            };
            if (Prop(typeof(T), column) == null) column = "Code";
            var desc = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
            return desc ? _Items.OrderByDescending(i => Str(i, column), StringComparer.OrdinalIgnoreCase)
                        : _Items.OrderBy(i => Str(i, column), StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region entities

        public IList ListOf(string _Kind) => _Kind switch
        {
            "Asset" => Data.Assets, "Problem" => Data.Problems, "WorkOrder" => Data.WorkOrders, "Stock" => Data.Stock,
            _ => Trees.TryGetValue(_Kind ?? "", out var tree) ? tree.Leaves : null
        };

        public object Find(string _Kind, string _Code) =>
            string.IsNullOrEmpty(_Code) ? null : ListOf(_Kind)?.Cast<object>().FirstOrDefault(e => Eq(Str(e, "Code"), _Code));

        /// <summary>The assets, problems or work orders of the user's work group.</summary>
        public IEnumerable<T> Visible<T>(SeedUser _User, IEnumerable<T> _Items) => _Items.Where(i => InUserDomain(_User, i));

        public UiAssetMini AssetByRfid(string _Tag) =>
            Data.Assets.FirstOrDefault(a => !string.IsNullOrEmpty(a.RFID) && (Eq(a.RFID, _Tag) || (a.IsRFIDASCII && Eq(a.RFID, HexToAscii(_Tag)))));

        static string HexToAscii(string _Hex)
        {
            try { return System.Text.Encoding.ASCII.GetString(Convert.FromHexString(_Hex ?? "")).TrimEnd('\0'); }
            catch (FormatException) { return null; }
        }

        public UiAssetSummaryMini AssetSummary(UiAssetMini _Asset)
        {
            if (_Asset == null) return null;
            var summary = Copy<UiAssetSummaryMini>(_Asset);
            summary.LocationName = LeafName("Locations", _Asset.LocationCode);
            summary.PersonName = LeafName("People", _Asset.PersonCode);
            summary.CostCentreName = LeafName("CostCentre", _Asset.CostCentreCode);
            return summary;
        }

        /// <summary>The entity as the client reads it: linked asset, stock items and action parents filled in.</summary>
        public object Out(object _Entity)
        {
            switch (_Entity)
            {
                case UiProblemMini problem:
                    problem.ProblemAsset = AssetSummary(Data.Assets.FirstOrDefault(a => Eq(a.Code, problem.AssetCode)));
                    break;
                case UiWorkOrderMini workOrder:
                    workOrder.WorkOrderAsset = AssetSummary(Data.Assets.FirstOrDefault(a => Eq(a.Code, workOrder.AssetCode)));
                    break;
                case UiStockMini stock:
                    stock.StockItems = Data.StockItems.Where(i => Eq(i.StockCode, stock.Code)).ToList();
                    break;
            }
            return _Entity;
        }

        /// <summary>The McResponse of a barcode-in-use check (or a lookup by code when no barcode is given).</summary>
        public McResponse GlobalLookup(SeedUser _User, string _Kind, string _Code, string _Barcode)
        {
            var items = ListOf(_Kind).Cast<object>();
            var found = string.IsNullOrEmpty(_Barcode)
                ? items.FirstOrDefault(e => Eq(Str(e, "Code"), _Code))
                : items.FirstOrDefault(e => Eq(Str(e, "Barcode"), _Barcode) && !Eq(Str(e, "Code"), _Code));
            var key = string.IsNullOrEmpty(_Barcode) ? _Code : _Barcode;
            if (found == null)
                return new McResponse { Success = false, ErrorCode = -1, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)NotFound, Error = $"{key} not found" };
            var code = Str(found, "Code");
            if (!InUserDomain(_User, found))
                return new McResponse { Success = false, ErrorCode = 0, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)OutsideDomain, EntityCode = code, Error = $"Barcode {key} is in use outside your work group" };
            return new McResponse { Success = true, ErrorCode = 0, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)InDomain, EntityCode = code, Value = Out(found) };
        }

        #endregion

        #region searches

        public McPageData<UiAssetSummaryMini> SearchAssets(SeedUser _User, SummaryQuery _Query)
        {
            var assets = Visible(_User, Data.Assets).Where(a =>
                Contains(_Query.SearchString, a.Code, a.Description, a.Barcode, a.SerialNumber)
                && Matches(a.LocationCode, _Query.Locations, _Query.LocationFolders, Trees["Locations"])
                && Matches(a.PersonCode, _Query.People, _Query.PeopleFolders, Trees["People"])
                && Matches(a.CostCentreCode, _Query.CostCentres, _Query.CostCentreFolders, Trees["CostCentre"])
                && (_Query.RFID == null || _Query.RFID.Count == 0 || _Query.RFID.Any(t => AssetByRfid(t) == a)));
            return Page(Ordered(assets.Select(AssetSummary), _Query.OrderByClause), _Query.PageNo, _Query.PageSize);
        }

        public McPageData<UiProblemSummaryMini> SearchProblems(SeedUser _User, SummaryQuery _Query)
        {
            var people = Trees["People"];
            var problems = Visible(_User, Data.Problems).Where(p =>
                Contains(_Query.SearchString, p.Code, p.Description)
                && Matches(p.LocationCode, _Query.Locations, _Query.LocationFolders, Trees["Locations"])
                && Matches(p.CallerCode, _Query.Caller, _Query.CallerFolders, people)
                && Matches(p.EngineerCode, _Query.Engineer, _Query.EngineerFolders, people)
                && Matches(p.OwnerCode, _Query.Owner, _Query.OwnerFolders, people)
                && Matches(Data.Assets.FirstOrDefault(a => Eq(a.Code, p.AssetCode))?.PersonCode, _Query.AssetPerson)
                && Matches(p.StatusCode, _Query.Statuses) && Matches(p.PriorityCode, _Query.Priority) && Matches(p.EscalationCode, _Query.Escalation));
            var summaries = problems.Select(p =>
            {
                var summary = Copy<UiProblemSummaryMini>(p);
                summary.LocationName = LeafName("Locations", p.LocationCode);
                summary.AssetBarcode = Data.Assets.FirstOrDefault(a => Eq(a.Code, p.AssetCode))?.Barcode;
                return summary;
            });
            return Page(Ordered(summaries, _Query.OrderByClause), _Query.PageNo, _Query.PageSize);
        }

        public McPageData<UiWorkOrderSummaryMini> SearchWorkOrders(SeedUser _User, SummaryQuery _Query)
        {
            var people = Trees["People"];
            // due within the next N days: now <= service date and time <= now + N, as the app's offline filter keeps them
            var now = DateTime.Now;
            var days = _Query.ServiceDate != null && _Query.ServiceDate.RelativeInterval > 0 ? _Query.ServiceDate.RelativeInterval : 0;
            var workOrders = Visible(_User, Data.WorkOrders).Where(w =>
                Contains(_Query.SearchString, w.Code, w.Description)
                && Matches(w.LocationCode, _Query.Locations, _Query.LocationFolders, Trees["Locations"])
                && Matches(w.CallerCode, _Query.Caller, _Query.CallerFolders, people)
                && Matches(w.EngineerCode, _Query.Engineer, _Query.EngineerFolders, people)
                && Matches(Data.Assets.FirstOrDefault(a => Eq(a.Code, w.AssetCode))?.PersonCode, _Query.AssetPerson)
                && Matches(w.StatusCode, _Query.Statuses) && Matches(w.PriorityCode, _Query.Priority)
                && (days == 0 || DateTime.TryParse($"{w.ServiceDate} {w.ServiceTime}", CultureInfo.InvariantCulture, DateTimeStyles.None, out var due)
                    && now <= due && due <= now.AddDays(days)));
            var summaries = workOrders.Select(w =>
            {
                var summary = Copy<UiWorkOrderSummaryMini>(w);
                summary.LocationName = LeafName("Locations", w.LocationCode);
                summary.AssetBarcode = Data.Assets.FirstOrDefault(a => Eq(a.Code, w.AssetCode))?.Barcode;
                return summary;
            });
            return Page(Ordered(summaries, _Query.OrderByClause), _Query.PageNo, _Query.PageSize);
        }

        static bool Contains(string _Search, params string[] _Values) =>
            string.IsNullOrWhiteSpace(_Search) || _Values.Any(v => v != null && v.Contains(_Search.Trim(), StringComparison.OrdinalIgnoreCase));

        #endregion

        #region reflection helpers

        public static bool Eq(string _A, string _B) => string.Equals(_A ?? "", _B ?? "", StringComparison.OrdinalIgnoreCase);

        static PropertyInfo Prop(Type _Type, string _Name) =>
            _Type.GetProperty(_Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

        static PropertyInfo Prop(object _Object, string _Name) => _Object == null ? null : Prop(_Object.GetType(), _Name);

        public static string Str(object _Object, string _Name) => Convert.ToString(Prop(_Object, _Name)?.GetValue(_Object), CultureInfo.InvariantCulture);

        /// <summary>Sets a property from the string the client sent; false when there is no such property or the value does not convert.</summary>
        public static bool Set(object _Object, string _Name, string _Value)
        {
            var prop = Prop(_Object, _Name);
            if (prop == null || !prop.CanWrite) return false;
            var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            object value = null;
            if (type == typeof(string)) value = _Value;
            else if (type == typeof(bool)) value = _Value == "1" || _Value?.Equals("Y", StringComparison.OrdinalIgnoreCase) == true || (bool.TryParse(_Value, out var b) && b);
            else if (type == typeof(double) && double.TryParse(_Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) value = d;
            else if (type == typeof(int) && int.TryParse(_Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) value = i;
            else if (type == typeof(long) && long.TryParse(_Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) value = l;
            else return false;
            prop.SetValue(_Object, value);
            return true;
        }

        /// <summary>A new T with every property of the same name and type copied from the source.</summary>
        public static T Copy<T>(object _Source) where T : new()
        {
            var target = new T();
            foreach (var prop in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var from = Prop(_Source, prop.Name);
                if (from != null && from.CanRead && prop.PropertyType.IsAssignableFrom(from.PropertyType))
                    prop.SetValue(target, from.GetValue(_Source));
            }
            return target;
        }

        #endregion
    }

    /// <summary>The search the client posts for its online lists (AssetQuery, ProblemQuery and WorkOrderQuery share it).</summary>
    public class SummaryQuery
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public string SearchString { get; set; }
        public string OrderByClause { get; set; }
        public List<string> Locations { get; set; }
        public List<string> LocationFolders { get; set; }
        public List<string> People { get; set; }
        public List<string> PeopleFolders { get; set; }
        public List<string> CostCentres { get; set; }
        public List<string> CostCentreFolders { get; set; }
        public List<string> RFID { get; set; }
        public List<string> Caller { get; set; }
        public List<string> CallerFolders { get; set; }
        public List<string> Engineer { get; set; }
        public List<string> EngineerFolders { get; set; }
        public List<string> Owner { get; set; }
        public List<string> OwnerFolders { get; set; }
        public List<string> AssetPerson { get; set; }
        public List<string> Statuses { get; set; }
        public List<string> Priority { get; set; }
        public List<string> Escalation { get; set; }
        public ServiceDateFilter ServiceDate { get; set; }
    }

    /// <summary>The part of the work order search's DateFilter the server reads: "due within RelativeInterval days".</summary>
    public class ServiceDateFilter
    {
        public int RelativeInterval { get; set; }
    }

    /// <summary>The RFID audit the client posts (AuditRfidProperties).</summary>
    public class RfidAudit
    {
        public List<string> RFIDs { get; set; }
        public string Location { get; set; }
        public string CostCentre { get; set; }
        public string Person { get; set; }
    }
}
