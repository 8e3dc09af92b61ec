// Replacement of the GarveVia server: the jobs (entity updates), audits and files, applied to the in-memory data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalmeVio.UI.Mobile;
using Newtonsoft.Json;

namespace Garvevia.Server
{
    public partial class GarveviaStore
    {
        #region jobs

        /// <summary>Stores a job; applies it now when _DoNow, else leaves it pending ("P") for ProcessUserJobs.</summary>
        public UiEntityUpdateStatus AddJob(SeedUser _User, UiEntityUpdate _Update, bool _DoNow)
        {
            var job = m_Jobs.FirstOrDefault(j => !string.IsNullOrEmpty(_Update.Code) && Eq(j.Update.Code, _Update.Code) && Eq(j.UserId, _User.UserId));
            if (job?.Status.JobStatusCode == "A") return job.Status; // already applied
            if (job == null)
            {
                m_Jobs.Add(job = new Job { UserId = _User.UserId });
                _Update.Code = "J" + (++m_LastJob).ToString("D5", CultureInfo.InvariantCulture);
            }
            job.Update = _Update; // a job sent again (same server job code) replaces the first one
            job.Status = StatusOf(job, "P", _Update.EntityCode ?? "", "", "{}");
            if (_DoNow) Process(job);
            return job.Status;
        }

        /// <summary>Applies the user's pending and failed jobs again and answers their new statuses.</summary>
        public List<UiEntityUpdateStatus> ProcessUserJobs(string _UserId) =>
            m_Jobs.Where(j => Eq(j.UserId, _UserId) && j.Status.JobStatusCode != "A").ToList().Select(Process).ToList();

        public UiEntityUpdateStatus ProcessJob(string _JobCode)
        {
            var job = m_Jobs.FirstOrDefault(j => Eq(j.Update.Code, _JobCode)) ?? throw new JobException($"Job {_JobCode} not found");
            return job.Status.JobStatusCode == "A" ? job.Status : Process(job);
        }

        public UiEntityUpdateStatus DeleteJob(string _JobCode)
        {
            var job = m_Jobs.FirstOrDefault(j => Eq(j.Update.Code, _JobCode)) ?? throw new JobException($"Job {_JobCode} not found");
            m_Jobs.Remove(job);
            return job.Status = StatusOf(job, "D", job.Status.EntityCode, job.Status.LastError, "{}");
        }

        UiEntityUpdateStatus Process(Job _Job)
        {
            var user = Data.Users.FirstOrDefault(u => Eq(u.UserId, _Job.UserId));
            try
            {
                var (code, entity) = Apply(user, _Job.Update);
                _Job.Status = StatusOf(_Job, "A", code, "", JsonConvert.SerializeObject(Out(entity)));
            }
            catch (JobException exception)
            {
                _Job.Status = StatusOf(_Job, "E", "", exception.Message, "{}");
            }
            return _Job.Status;
        }

        static UiEntityUpdateStatus StatusOf(Job _Job, string _JobStatus, string _EntityCode, string _Error, string _UpdatedEntity) => new UiEntityUpdateStatus
        {
            Code = _Job.Update.Code, EntityType = _Job.Update.EntityType, EntityCode = _EntityCode, PhoneCode = _Job.Update.PhoneCode,
            ActionCode = _Job.Update.ActionCode, PellerelAction = _Job.Update.PellerelAction, UserId = _Job.UserId, JobStatusCode = _JobStatus,
            LastError = _Error, UpdatedEntity = _UpdatedEntity,
            ProcessedDateTime = DateTime.Now.ToString("yyyy'-'MM'-'dd HH:mm:ss", CultureInfo.InvariantCulture)
        };

        /// <summary>Applies an update to the data; answers the code of the entity it made or changed and the entity to send back.</summary>
        (string, object) Apply(SeedUser _User, UiEntityUpdate _Update)
        {
            var kind = Kind(_Update.EntityType) ?? throw new JobException($"Unknown entity type {_Update.EntityType}");
            var items = _Update.Items ?? new Dictionary<string, string>();
            var action = _Update.PellerelAction ?? "";
            switch (kind)
            {
                case "Asset" when action.Contains("Count", StringComparison.OrdinalIgnoreCase) || action.Contains("Unit", StringComparison.OrdinalIgnoreCase):
                    return UpdateAssetUnits(_User, _Update.EntityCode, items);
                case "Stock" when action.Equals("StockMove", StringComparison.OrdinalIgnoreCase):
                    return MoveStock(_Update.EntityCode, items);
                case "StockItem":
                    return CountStock(_Update.EntityCode, items);
                case "StockAndItems":
                    var stock = Find("Stock", items.GetValueOrDefault("StockCode") ?? _Update.EntityCode) ?? throw new JobException("Stock not found");
                    var newItem = new UiStockItemMini { Code = NewCode("SI", Data.StockItems.Select(i => i.Code)), StockCode = Str(stock, "Code") };
                    ApplyItems(newItem, items);
                    newItem.QuantityOnHand = newItem.Quantity;
                    Data.StockItems.Add(newItem);
                    Touch(newItem);
                    Touch(stock);
                    return (newItem.Code, stock);
                case "ProblemAction":
                case "WorkOrderAction":
                    return SaveAction(_User, kind == "ProblemAction" ? "Problem" : "WorkOrder", _Update, items);
            }

            object entity;
            if (string.IsNullOrEmpty(_Update.EntityCode))
            {
                var list = ListOf(kind);
                entity = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
                Normalise(entity);
                var prefix = kind switch { "Asset" => "A", "Problem" => "HE", "WorkOrder" => "WO", "Stock" => "SK", _ => Trees[kind].Prefix };
                Set(entity, "Code", NewCode(prefix, list.Cast<object>().Select(e => Str(e, "Code"))));
                var today = DateTime.Now.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
                Set(entity, kind == "Asset" ? "CreationDate" : "DateRaised", today);
                Set(entity, "TimeRaised", DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                ApplyItems(entity, items);
                if (Trees.TryGetValue(kind, out var tree) && !tree.Folders.Any(f => Eq(f.Code, Str(entity, "FolderCode"))))
                    throw new JobException($"Folder {Str(entity, "FolderCode")} not found");
                list.Add(entity);
            }
            else
            {
                entity = Find(kind, _Update.EntityCode) ?? throw new JobException($"{kind} {_Update.EntityCode} not found");
                if (!InUserDomain(_User, entity)) throw new JobException($"{kind} {_Update.EntityCode} is outside your work group");
                ApplyItems(entity, items);
            }
            Touch(entity);
            return (Str(entity, "Code"), entity);
        }

        /// <summary>Sets the fields the client sent (property names of the Ui*Mini) and its preset answers ("Preset_Q", "GlobalPreset_Q").</summary>
        static void ApplyItems(object _Entity, Dictionary<string, string> _Items)
        {
            foreach (var item in _Items)
            {
                var global = item.Key.StartsWith("GlobalPreset_", StringComparison.OrdinalIgnoreCase);
                if (global || item.Key.StartsWith("Preset_", StringComparison.OrdinalIgnoreCase))
                {
                    var answers = (List<UiPresetAnswerMiniData>)_Entity.GetType().GetProperty(global ? "GlobalPresets" : "Presets")?.GetValue(_Entity);
                    if (answers == null) continue;
                    var question = item.Key.Substring(item.Key.IndexOf('_') + 1);
                    var answer = answers.FirstOrDefault(a => Eq(a.Code, question));
                    if (answer == null) answers.Add(answer = new UiPresetAnswerMiniData { Code = question });
                    answer.EntityCode = Str(_Entity, "Code");
                    answer.Data = item.Value;
                }
                else if (!item.Key.Equals("Code", StringComparison.OrdinalIgnoreCase))
                {
                    Set(_Entity, item.Key, item.Value);
                }
            }
        }

        static string NewCode(string _Prefix, IEnumerable<string> _Codes)
        {
            var codes = new HashSet<string>(_Codes, StringComparer.OrdinalIgnoreCase);
            var number = codes.Count + 1;
            while (codes.Contains(_Prefix + number.ToString("D4", CultureInfo.InvariantCulture))) number++;
            return _Prefix + number.ToString("D4", CultureInfo.InvariantCulture);
        }

        (string, object) SaveAction(SeedUser _User, string _ParentKind, UiEntityUpdate _Update, Dictionary<string, string> _Items)
        {
            var parent = Find(_ParentKind, _Update.EntityCode) ?? throw new JobException($"{_ParentKind} {_Update.EntityCode} not found");
            if (!InUserDomain(_User, parent)) throw new JobException($"{_ParentKind} {_Update.EntityCode} is outside your work group");
            var actions = (List<UiActionsMini>)parent.GetType().GetProperty("Actions").GetValue(parent);
            var action = string.IsNullOrEmpty(_Update.ActionCode) ? null
                : actions.FirstOrDefault(a => Eq(a.Code, _Update.ActionCode)) ?? throw new JobException($"Action {_Update.ActionCode} not found");
            if (action == null)
            {
                var prefix = _ParentKind == "Problem" ? "HA" : "WA";
                var all = Data.Problems.SelectMany(p => p.Actions).Concat(Data.WorkOrders.SelectMany(w => w.Actions));
                actions.Add(action = new UiActionsMini { Code = NewCode(prefix, all.Select(a => a.Code)), ActionParts = new List<UiActionPartsMini>() });
            }
            action.EntityCode = Str(parent, "Code");
            ApplyItems(action, _Items);
            Touch(parent);
            return (action.Code, parent);
        }

        (string, object) UpdateAssetUnits(SeedUser _User, string _AssetCode, Dictionary<string, string> _Items)
        {
            var asset = Data.Assets.FirstOrDefault(a => Eq(a.Code, _AssetCode))
                        ?? Data.Assets.FirstOrDefault(a => Eq(a.Barcode, _Items.GetValueOrDefault("Barcode")))
                        ?? throw new JobException($"Asset {_AssetCode} not found");
            if (!InUserDomain(_User, asset)) throw new JobException($"Asset {asset.Code} is outside your work group");
            var units = UnitsOf(asset);
            var edited = DateTime.TryParse(_Items.GetValueOrDefault("DateTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.Now;
            foreach (var unit in units.Units.Where(u => _Items.ContainsKey(u.UnitTypeCode)))
            {
                if (!double.TryParse(_Items[unit.UnitTypeCode], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    throw new JobException($"{unit.UnitType} must be a number");
                unit.CurrentUnits = _Items[unit.UnitTypeCode];
                unit.CurrentUnitsEditDate = edited.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
                unit.CurrentUnitsEditTime = edited.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            }
            Touch(units);
            Touch(asset);
            return (asset.Code, asset);
        }

        /// <summary>The asset's units, one per unit type; made (at zero) the first time they are asked for.</summary>
        public UIAssetUnitsMini UnitsOf(UiAssetMini _Asset)
        {
            var units = Data.AssetUnits.FirstOrDefault(u => Eq(u.Code, _Asset.Code));
            if (units == null) Data.AssetUnits.Add(units = new UIAssetUnitsMini { Code = _Asset.Code, Units = new List<UIAssetUnits>() });
            units.Units ??= new List<UIAssetUnits>();
            foreach (var type in Data.Meta.UnitTypes.Where(t => !units.Units.Any(u => Eq(u.UnitTypeCode, t.UnitTypeCode))))
                units.Units.Add(new UIAssetUnits { UnitTypeCode = type.UnitTypeCode, UnitType = type.UnitType, CurrentUnits = "0", CurrentUnitsEndOfLifeUnits = "0" });
            return units;
        }

        (string, object) MoveStock(string _StockCode, Dictionary<string, string> _Items)
        {
            var stock = (UiStockMini)Find("Stock", _StockCode) ?? throw new JobException($"Stock {_StockCode} not found");
            if (!double.TryParse(_Items.GetValueOrDefault("Quantity"), NumberStyles.Float, CultureInfo.InvariantCulture, out var quantity) || quantity <= 0)
                throw new JobException("Quantity must be greater than zero");
            if (stock.IsUseIntegers && quantity != Math.Floor(quantity)) throw new JobException("Quantity must be a whole number");
            var source = Data.StockItems.FirstOrDefault(i => Eq(i.Code, _Items.GetValueOrDefault("Code")) && Eq(i.StockCode, stock.Code))
                         ?? throw new JobException("No stock at the source");
            if (source.Quantity < quantity) throw new JobException($"Only {source.Quantity} available at the source");
            var areaType = _Items.GetValueOrDefault("DestinationAreaType");
            var areaCode = _Items.GetValueOrDefault("DestinationAreaCode");
            if (string.IsNullOrEmpty(areaType) || string.IsNullOrEmpty(areaCode)) throw new JobException("Destination required");
            if (Eq(areaCode, source.StockAreaCode) && Eq(areaType, source.StockAreaTypeCode)) throw new JobException("The target must be different from the source");
            var target = Data.StockItems.FirstOrDefault(i => Eq(i.StockCode, stock.Code) && Eq(i.StockAreaTypeCode, areaType) && Eq(i.StockAreaCode, areaCode));
            if (target == null)
            {
                var areaName = Kind(areaType) == "Asset" ? Str(Find("Asset", areaCode), "Description") : Str(Find(Kind(areaType) ?? "", areaCode), "Description");
                Data.StockItems.Add(target = new UiStockItemMini
                {
                    Code = NewCode("SI", Data.StockItems.Select(i => i.Code)), StockCode = stock.Code, StockAreaTypeCode = areaType, StockAreaCode = areaCode, ItemDescription = areaName
                });
            }
            source.Quantity -= quantity;
            target.Quantity += quantity;
            source.QuantityOnHand = source.Quantity;
            target.QuantityOnHand = target.Quantity;
            Touch(source);
            Touch(target);
            Touch(stock);
            return (stock.Code, stock);
        }

        /// <summary>Stock take: sets the counted quantity (Total, else Quantity, else on hand + Additional) of the stock at a location.</summary>
        (string, object) CountStock(string _StockCode, Dictionary<string, string> _Items)
        {
            var item = Data.StockItems.FirstOrDefault(i => Eq(i.Code, _Items.GetValueOrDefault("Code")));
            if (item == null)
            {
                var stock = Find("Stock", _StockCode) ?? throw new JobException($"Stock {_StockCode} not found");
                var location = _Items.GetValueOrDefault("LocationCode");
                if (string.IsNullOrEmpty(location)) throw new JobException("Location required");
                item = Data.StockItems.FirstOrDefault(i => Eq(i.StockCode, _StockCode) && Eq(i.StockAreaCode, location));
                if (item == null)
                    Data.StockItems.Add(item = new UiStockItemMini
                    {
                        Code = NewCode("SI", Data.StockItems.Select(i => i.Code)), StockCode = Str(stock, "Code"), StockAreaTypeCode = "Location",
                        StockAreaCode = location, ItemDescription = LeafName("Locations", location)
                    });
            }
            double Number(string _Key) => double.TryParse(_Items.GetValueOrDefault(_Key), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : double.NaN;
            var quantity = !double.IsNaN(Number("Total")) ? Number("Total")
                         : !double.IsNaN(Number("Quantity")) ? Number("Quantity")
                         : !double.IsNaN(Number("Additional")) ? item.Quantity + Number("Additional")
                         : throw new JobException("Quantity required");
            if (quantity < 0) throw new JobException("Quantity cannot be negative");
            item.Quantity = item.QuantityOnHand = quantity;
            Touch(item);
            return (item.Code, item);
        }

        #endregion

        #region audits

        /// <summary>Audits the asset with this barcode (or code): it gets the audit's location, person, cost centre and today's audit date.</summary>
        public AssetAuditResponse Audit(SeedUser _User, UIAssetMiniAudit _Audit)
        {
            var asset = Data.Assets.FirstOrDefault(a => !string.IsNullOrEmpty(_Audit.Barcode) && Eq(a.Barcode, _Audit.Barcode))
                        ?? Data.Assets.FirstOrDefault(a => !string.IsNullOrEmpty(_Audit.EntityCode) && Eq(a.Code, _Audit.EntityCode));
            return AuditAsset(_User, asset, _Audit.Barcode ?? _Audit.EntityCode, _Audit.LocationCode, _Audit.PersonCode, _Audit.CostCentreCode, _Audit, _Audit.ActualDateTime);
        }

        public List<AssetAuditResponse> AuditByRfid(SeedUser _User, RfidAudit _Audit) =>
            (_Audit.RFIDs ?? new List<string>()).Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(tag => AuditAsset(_User, AssetByRfid(tag), tag, _Audit.Location, _Audit.Person, _Audit.CostCentre, null, null)).ToList();

        AssetAuditResponse AuditAsset(SeedUser _User, UiAssetMini _Asset, string _Key, string _Location, string _Person, string _CostCentre, UIAssetMiniAudit _Audit, string _When)
        {
            if (_Asset == null)
                return new AssetAuditResponse { Success = false, ErrorCode = -1, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)NotFound, Error = $"{_Key} not found" };
            if (!InUserDomain(_User, _Asset))
                return new AssetAuditResponse { Success = false, EntityCode = _Asset.Code, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)OutsideDomain, Error = $"Asset {_Asset.Code} ({_Key}) is outside your work group" };
            if (!string.IsNullOrEmpty(_Location)) _Asset.LocationCode = _Location;
            if (!string.IsNullOrEmpty(_Person)) _Asset.PersonCode = _Person;
            if (!string.IsNullOrEmpty(_CostCentre)) _Asset.CostCentreCode = _CostCentre;
            foreach (var field in new[] { "SupplierCode", "UserKey1", "UserKey2", "UserDate1", "UserDate2" })
                if (!string.IsNullOrEmpty(Str(_Audit, field))) Set(_Asset, field, Str(_Audit, field));
            var when = DateTime.TryParse(_When, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.Now;
            _Asset.LastAuditDate = when.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
            _Asset.LastAuditTime = when.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            Touch(_Asset);
            return new AssetAuditResponse { Success = true, EntityCode = _Asset.Code, IsInUserDomain = (GalmeVio.G.IsRecordInUserDomain)InDomain, Value = _Asset };
        }

        #endregion

        #region files

        /// <summary>Stores an uploaded file of an asset, problem or work order; answers all the entity's files.</summary>
        public List<UIFile> Upload(string _Kind, string _Code, string _Name, byte[] _Bytes)
        {
            var entity = Find(_Kind, _Code);
            var file = new StoredFile { Kind = _Kind, EntityCode = Str(entity, "Code"), Name = _Name, Data = _Bytes, FileCode = m_Files.Count + 1 };
            m_Files.Add(file);
            ((List<UiFileMini>)entity.GetType().GetProperty("Files").GetValue(entity)).Add(new UiFileMini { FileId = file.FileCode, FileSize = _Bytes.Length, Description = _Name });
            Touch(entity);
            return FilesOf(_Kind, file.EntityCode).Select(f => new UIFile
            {
                FileCode = f.FileCode, Filename = f.Name, FileSize = f.Data.Length.ToString(CultureInfo.InvariantCulture), Code = f.EntityCode, Description = f.Name,
                FileUri = $"{(_Kind == "WorkOrder" ? "Workorder" : _Kind)}/File?{_Kind}Code={f.EntityCode}&FileCode={f.FileCode}"
            }).ToList();
        }

        public IEnumerable<StoredFile> FilesOf(string _Kind, string _Code = null) =>
            m_Files.Where(f => f.Kind == _Kind && (_Code == null || Eq(f.EntityCode, _Code)));

        public McPageData<UiFileList> FileLists(SeedUser _User, string _Kind, int _Page, int _PageSize) =>
            Page(FilesOf(_Kind).GroupBy(f => f.EntityCode, StringComparer.OrdinalIgnoreCase)
                .Where(g => InUserDomain(_User, Find(_Kind, g.Key)))
                .Select(g => new UiFileList { HcType = _Kind, Code = g.Key, Files = g.Select(f => new UiFileMini { FileId = f.FileCode, FileSize = f.Data.Length, Description = f.Name }).ToList() }),
                _Page, _PageSize);

        #endregion
    }
}
