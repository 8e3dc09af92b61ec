// Replacement of the GarveVia server: the web host and the routes the PelleRel client calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio.UI.Mobile;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Garvevia.Server
{
    /// <summary>
    /// The GarveVia server the app syncs with: in memory, loaded from seed.json.
    /// Settings (command line or configuration): --urls, --Seed (path of the seed), --SoftwareBuildNumber (925 by default).
    /// </summary>
    public static class GarveviaServer
    {
        public static Task Main(string[] _Args) => Build(_Args).RunAsync();

        /// <summary>Starts the server on _Url (port 0 takes a free port; the bound address is in app.Urls); stop it with DisposeAsync.</summary>
        public static async Task<WebApplication> StartAsync(string _Url, string _SeedPath = null, params string[] _Args)
        {
            var args = new List<string>(_Args) { "--urls", _Url };
            if (_SeedPath != null) args.AddRange(new[] { "--Seed", _SeedPath });
            var app = Build(args.ToArray());
            await app.StartAsync();
            return app;
        }

        static WebApplication Build(string[] _Args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = _Args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var store = new GarveviaStore(app.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"),
                                          app.Configuration["SoftwareBuildNumber"] ?? "925");
            Map(app, store);
            return app;
        }

        #region helpers

        static IResult Json(object _Value) => Results.Content(JsonConvert.SerializeObject(_Value), "application/json");

        static JsonResponse Envelope(object _Value) => new JsonResponse { Success = true, Value = _Value };

        static string Q(HttpContext _Context, string _Key) => _Context.Request.Query[_Key].FirstOrDefault();

        static int QInt(HttpContext _Context, string _Key) => int.TryParse(Q(_Context, _Key), out var value) ? value : 0;

        static bool Has(HttpContext _Context, params string[] _Keys) => _Keys.Any(k => _Context.Request.Query.ContainsKey(k));

        static SeedUser User(HttpContext _Context, GarveviaStore _Store) =>
            _Store.Session(_Context.Request.Headers["UID"].FirstOrDefault(), _Context.Request.Headers["Token"].FirstOrDefault());

        /// <summary>Runs _Reply under the store's lock for the user of the UID/Token headers; 401 without a valid token.</summary>
        static IResult Secured(HttpContext _Context, GarveviaStore _Store, Func<SeedUser, IResult> _Reply)
        {
            lock (_Store)
            {
                var user = User(_Context, _Store);
                return user == null ? Results.StatusCode(StatusCodes.Status401Unauthorized) : _Reply(user);
            }
        }

        static IResult Open(GarveviaStore _Store, Func<IResult> _Reply)
        {
            lock (_Store) return _Reply();
        }

        static async Task<T> Body<T>(HttpContext _Context)
        {
            using var reader = new StreamReader(_Context.Request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        /// <summary>A global lookup (barcode in use check); the user's work group, when the headers carry a session, sets the domain.</summary>
        static IResult Lookup(HttpContext _Context, GarveviaStore _Store, string _Kind) =>
            Open(_Store, () => Json(_Store.GlobalLookup(User(_Context, _Store), _Kind, Q(_Context, "globalCode"), Q(_Context, "globalBarcode"))));

        static string EntityKind(string _Path) => _Path.ToLowerInvariant() switch { "asset" => "Asset", "problem" => "Problem", _ => "WorkOrder" };

        #endregion

        static void Map(WebApplication _App, GarveviaStore S)
        {
            #region connection and login

            _App.MapGet("api/TestConnect", () => Open(S, () => Json(new[]
            {
                "ApiVersion " + S.Data.Settings.ApiVersion, "HcSoftwareVersion " + S.Data.Settings.SoftwareProductVersion, "SerialNumber " + S.Data.Settings.SerialNumber
            })));

            _App.MapGet("api/reference/hapi-version", () => Open(S, () => Json(new UIVersion
            {
                SoftwareProductVersion = S.Data.Settings.SoftwareProductVersion, SoftwareBuildNumber = S.SoftwareBuildNumber, IsBetaSoftware = S.Data.Settings.IsBetaSoftware,
                SoftwareMajorVersion = S.Data.Settings.SoftwareMajorVersion, SoftwareMinorVersion = S.Data.Settings.SoftwareMinorVersion
            })));

            _App.MapPost("api/authentication/login", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                return Open(S, () =>
                {
                    var user = S.Login(form["username"].FirstOrDefault(), form["password"].FirstOrDefault(), out var token);
                    return Json(user == null
                        ? new JsonResponse { Success = false, Error = "Invalid user name or password" }
                        : Envelope(new Credential { Username = user.UserId, Token = token }));
                });
            });

            _App.MapGet("api/reference/LoginSecurity", (HttpContext c) => Secured(c, S, u => Json(S.Security(u))));

            _App.MapGet("api/text", (HttpContext c) => Secured(c, S, u =>
                Json(S.Data.Labels.FirstOrDefault(l => GarveviaStore.Eq(l.Key, Q(c, "entityType"))).Value ?? new Dictionary<string, string>())));

            #endregion

            #region entity lookups (api/{entity}?...)

            _App.MapGet("api/Assets", (HttpContext c) =>
            {
                if (Has(c, "globalCode", "globalBarcode")) return Lookup(c, S, "Asset");
                return Secured(c, S, u =>
                {
                    var visible = S.Visible(u, S.Data.Assets);
                    if (Has(c, "miniCode")) return Json(visible.FirstOrDefault(a => GarveviaStore.Eq(a.Code, Q(c, "miniCode"))));
                    if (Has(c, "miniBarcode")) return Json(visible.FirstOrDefault(a => GarveviaStore.Eq(a.Barcode, Q(c, "miniBarcode"))));
                    if (Has(c, "unitsBarcode"))
                    {
                        var asset = visible.FirstOrDefault(a => GarveviaStore.Eq(a.Barcode, Q(c, "unitsBarcode")));
                        if (asset == null) return Json(new UIAssetSummary());
                        return Json(new UIAssetSummary { Code = asset.Code, Description = asset.Description, Barcode = asset.Barcode, SerialNumber = asset.SerialNumber, RFID = asset.RFID, LastAuditDate = asset.LastAuditDate, AssetUnits = S.UnitsOf(asset).Units });
                    }
                    // RFID count of an audit: the user's tagged assets at the location / person / cost centre given.
                    var count = visible.Count(a => !string.IsNullOrEmpty(a.RFID)
                        && (string.IsNullOrEmpty(Q(c, "location")) || GarveviaStore.Eq(a.LocationCode, Q(c, "location")))
                        && (string.IsNullOrEmpty(Q(c, "person")) || GarveviaStore.Eq(a.PersonCode, Q(c, "person")))
                        && (string.IsNullOrEmpty(Q(c, "costcentre")) || GarveviaStore.Eq(a.CostCentreCode, Q(c, "costcentre"))));
                    return Results.Content(count.ToString(), "application/json");
                });
            });

            _App.MapGet("api/Locations", (HttpContext c) =>
            {
                if (Has(c, "globalCode", "globalBarcode")) return Lookup(c, S, "Locations");
                return Secured(c, S, u =>
                {
                    var tree = S.Trees["Locations"];
                    var folder = tree.Folders.FirstOrDefault(f => f.FolderID == QInt(c, "folderID"));
                    return Json(folder == null ? new List<UIFolderLeaf>()
                        : tree.Leaves.Cast<object>().Where(l => GarveviaStore.Eq(GarveviaStore.Str(l, "FolderCode"), folder.Code)).Select(l => S.LeafOut(tree, l)).ToList());
                });
            });

            _App.MapGet("api/LocationFolder/{folderId:long}", (HttpContext c, long folderId) => Secured(c, S, u =>
            {
                var tree = S.Trees["Locations"];
                var folder = tree.Folders.FirstOrDefault(f => f.FolderID == folderId);
                return folder == null ? Results.NotFound() : Json(S.FolderOut(tree, folder, true));
            }));

            _App.MapGet("api/CostCentre", (HttpContext c) => Lookup(c, S, "CostCentre"));
            _App.MapGet("api/People", (HttpContext c) => Lookup(c, S, "People"));
            _App.MapGet("api/Products", (HttpContext c) => Lookup(c, S, "Product"));
            _App.MapGet("api/Supplier", (HttpContext c) => Lookup(c, S, "SupplierType"));

            _App.MapGet("api/Stock", (HttpContext c) =>
            {
                if (Has(c, "globalCode", "globalBarcode")) return Lookup(c, S, "Stock");
                return Secured(c, S, u =>
                {
                    var stock = S.Data.Stock.FirstOrDefault(s => GarveviaStore.Eq(s.Barcode, Q(c, "miniBarcode")));
                    return stock == null ? Results.NotFound($"Barcode {Q(c, "miniBarcode")} not found") : Json(S.Out(stock));
                });
            });

            _App.MapGet("api/Problems", (HttpContext c) => Secured(c, S, u =>
                Json(S.Out(S.Visible(u, S.Data.Problems).FirstOrDefault(p => GarveviaStore.Eq(p.Code, Q(c, "miniCode")))))));

            _App.MapGet("api/WorkOrders", (HttpContext c) => Secured(c, S, u =>
                Json(S.Out(S.Visible(u, S.Data.WorkOrders).FirstOrDefault(w => GarveviaStore.Eq(w.Code, Q(c, "miniCode")))))));

            #endregion

            #region searches and audits

            _App.MapPost("asset/GetFilteredSummaryAssets", async (HttpContext c) =>
            {
                var query = await Body<SummaryQuery>(c);
                return Secured(c, S, u => Json(S.SearchAssets(u, query)));
            });

            _App.MapPost("problem/GetFilteredSummaryProblem", async (HttpContext c) =>
            {
                var query = await Body<SummaryQuery>(c);
                return Secured(c, S, u => Json(S.SearchProblems(u, query)));
            });

            _App.MapPost("workorder/GetFilteredSummaryWorkOrder", async (HttpContext c) =>
            {
                var query = await Body<SummaryQuery>(c);
                return Secured(c, S, u => Json(S.SearchWorkOrders(u, query)));
            });

            _App.MapPut("asset/AssetAuditMini", async (HttpContext c) =>
            {
                var audit = await Body<UIAssetMiniAudit>(c);
                return Secured(c, S, u => Json(S.Audit(u, audit)));
            });

            _App.MapPost("asset/AssetAuditByRFID", async (HttpContext c) =>
            {
                var audit = await Body<RfidAudit>(c);
                return Secured(c, S, u => Json(Envelope(S.AuditByRfid(u, audit))));
            });

            #endregion

            #region offline data (api/OffLine/...)

            _App.MapGet("api/OffLine/GetLatestBarcodesUnsecure", (HttpContext c) => Open(S, () =>
            {
                var since = GarveviaStore.Since(Q(c, "lastChangeDate"));
                var kinds = new[] { "Asset", "Locations", "People", "CostCentre", "Product", "SupplierType", "Stock" };
                return Json(kinds.SelectMany(k => S.ListOf(k).Cast<object>()
                    .Where(e => !string.IsNullOrEmpty(GarveviaStore.Str(e, "Barcode")) && S.ChangedSince(e, since))
                    .Select(e => new UIBarcodeList { HcType = S.Trees.TryGetValue(k, out var t) ? t.HcType : k, Code = GarveviaStore.Str(e, "Code"), Barcode = GarveviaStore.Str(e, "Barcode") })).ToList());
            }));

            _App.MapGet("api/OffLine/GetOfflineAggregates", (HttpContext c) => Open(S, () =>
            {
                var since = GarveviaStore.Since(Q(c, "lastChangeDate"));
                var counts = new Dictionary<string, int>();
                foreach (var tree in S.Trees.Values)
                {
                    counts[tree.FolderKey] = tree.Folders.Count(f => S.ChangedSince(f, since));
                    counts[tree.LeafKey] = tree.Leaves.Cast<object>().Count(l => S.ChangedSince(l, since));
                }
                return Json(counts);
            }));

            _App.MapGet("api/OffLine/{operation}", (HttpContext c, string operation) => Secured(c, S, u =>
            {
                var since = GarveviaStore.Since(Q(c, "lastChangeDate"));
                int page = QInt(c, "page"), size = QInt(c, "pageSize");
                var assets = S.Visible(u, S.Data.Assets).Where(a => S.ChangedSince(a, since));
                var problems = S.Visible(u, S.Data.Problems).Where(p => S.ChangedSince(p, since));
                var workOrders = S.Visible(u, S.Data.WorkOrders).Where(w => S.ChangedSince(w, since));
                IResult Answers<T>(IEnumerable<T> _Items, string _List) => Json(GarveviaStore.Page(_Items.SelectMany(e =>
                    ((List<UiPresetAnswerMiniData>)typeof(T).GetProperty(_List).GetValue(e)).Select(a =>
                        new UiPresetAnswerMiniData { Code = a.Code, EntityCode = GarveviaStore.Str(e, "Code"), Data = a.Data })), page, size));
                IResult MoreText<T>(IEnumerable<T> _Items, string _HcType) => Json(GarveviaStore.Page(_Items
                    .Where(e => !string.IsNullOrEmpty(GarveviaStore.Str(e, "MoreText")))
                    .Select(e => new UiMoreText { HcType = _HcType, Code = GarveviaStore.Str(e, "Code"), Description = GarveviaStore.Str(e, "MoreText") }), page, size));
                switch (operation.ToLowerInvariant())
                {
                    case "getmeta":
                        var meta = S.Data.Meta;
                        var labels = new[] { "Asset", "AssetType", "CostCentre", "Labels", "Location", "Problem", "Product", "ProblemType", "WorkOrder", "Stock", "Supplier" }
                            .ToDictionary(k => k, k => S.Data.Labels.FirstOrDefault(l => GarveviaStore.Eq(l.Key, k)).Value ?? new Dictionary<string, string>());
                        return Json(new Dictionary<string, object>
                        {
                            ["StdLists"] = meta.StdLists, ["UnitTypes"] = meta.UnitTypes, ["ProblemEscalations"] = meta.ProblemEscalations,
                            ["EscalationStatuses"] = meta.EscalationStatuses, ["Shortlists"] = meta.Shortlists, ["UIText"] = labels,
                            ["AssetPresetClasses"] = meta.AssetPresetClasses, ["ProblemPresetClasses"] = meta.ProblemPresetClasses, ["WorkOrderPresetClasses"] = meta.WorkOrderPresetClasses
                        });
                    case "getlatestfolders":
                        var folderTree = S.TreeOf(Q(c, "entity"));
                        return Json(GarveviaStore.Page(folderTree == null ? new List<UIFolder>()
                            : folderTree.Folders.Where(f => S.ChangedSince(f, since)).Select(f => S.FolderOut(folderTree, f, false)), page, size));
                    case "getlatestfolderleafs":
                        var leafTree = S.TreeOf(Q(c, "entity"));
                        return Json(GarveviaStore.Page(leafTree == null ? new List<UIFolderLeaf>()
                            : GarveviaStore.Ordered(leafTree.Leaves.Cast<object>().Where(l => S.ChangedSince(l, since)).Select(l => S.LeafOut(leafTree, l)), ""), page, size));
                    case "getlatestassetsmini": return Json(GarveviaStore.Page(assets, page, size));
                    case "getlatestproblemsmini": return Json(GarveviaStore.Page(problems.Select(p => (UiProblemMini)S.Out(p)), page, size));
                    case "getlatestworkordersmini": return Json(GarveviaStore.Page(workOrders.Select(w => (UiWorkOrderMini)S.Out(w)), page, size));
                    case "getlatestheactionsmini": return Json(GarveviaStore.Page(problems.SelectMany(p => p.Actions), page, size));
                    case "getlatestwoactionsmini": return Json(GarveviaStore.Page(workOrders.SelectMany(w => w.Actions), page, size));
                    case "getlateststockmini": return Json(GarveviaStore.Page(S.Data.Stock.Where(s => S.ChangedSince(s, since)).Select(s => (UiStockMini)S.Out(s)), page, size));
                    case "getlateststockitemmini": return Json(GarveviaStore.Page(S.Data.StockItems.Where(i => S.ChangedSince(i, since)), page, size));
                    case "getassetunitsmini": return Json(S.Visible(u, S.Data.Assets).Select(S.UnitsOf).ToList());
                    case "getalltasks": return Json(S.Data.Tasks);
                    case "getalldeletedentities": return Json(S.Data.Deleted.Where(d => S.ChangedSince(d, since)).ToList());
                    case "getlatestassetsanswersmini": return Answers(assets, "Presets");
                    case "getlatestassetsglobalanswersmini": return Answers(assets, "GlobalPresets");
                    case "getlatestproblemsanswersmini": return Answers(problems, "Presets");
                    case "getlatestproblemsglobalanswersmini": return Answers(problems, "GlobalPresets");
                    case "getlatestworkordersanswersmini": return Answers(workOrders, "Presets");
                    case "getlatestworkorderglobalanswersmini": return Answers(workOrders, "GlobalPresets");
                    case "getlatestassetsmoretextpages": return MoreText(assets, "Asset");
                    case "getlatestproblemsmoretextpages": return MoreText(problems, "Problem");
                    case "getlatestworkordersmoretextpages": return MoreText(workOrders, "WorkOrder");
                    case "getallassetattachedfiles": return Json(S.FileLists(u, "Asset", page, size));
                    case "getallproblemattachedfiles": return Json(S.FileLists(u, "Problem", page, size));
                    case "getallworkorderattachedfiles": return Json(S.FileLists(u, "WorkOrder", page, size));
                    default: return Results.NotFound();
                }
            }));

            #endregion

            #region jobs

            _App.MapPost("JobsUpdate/AddEdit", async (HttpContext c) =>
            {
                var update = await Body<UiEntityUpdate>(c);
                return Secured(c, S, u => Json(Envelope(S.AddJob(u, update, !"False".Equals(Q(c, "doNow"), StringComparison.OrdinalIgnoreCase)))));
            });

            _App.MapPost("JobsUpdate/AddEditMultiple", async (HttpContext c) =>
            {
                var updates = await Body<List<UiEntityUpdate>>(c) ?? new List<UiEntityUpdate>();
                return Secured(c, S, u => Json(Envelope(updates.Select(x => S.AddJob(u, x, !"False".Equals(Q(c, "doNow"), StringComparison.OrdinalIgnoreCase))).ToList())));
            });

            _App.MapPost("JobsUpdate/ProcessUserJobs", (HttpContext c) => Secured(c, S, u => Json(Envelope(S.ProcessUserJobs(Q(c, "userId") ?? u.UserId)))));

            _App.MapPost("JobsUpdate/ProcessSingleJob", (HttpContext c) => Secured(c, S, u => JobReply(() => S.ProcessJob(Q(c, "jobCode")))));

            _App.MapPost("JobsUpdate/DeleteSingleJob", (HttpContext c) => Secured(c, S, u => JobReply(() => S.DeleteJob(Q(c, "jobCode")))));

            #endregion

            #region files

            _App.MapPost("{entity:regex(^(asset|problem|workorder)$)}/UploadFilesPost/{code}", async (HttpContext c, string entity, string code) =>
            {
                var form = await c.Request.ReadFormAsync();
                var file = form.Files.FirstOrDefault();
                using var stream = new MemoryStream();
                if (file != null) await file.CopyToAsync(stream);
                var bytes = stream.ToArray();
                return Secured(c, S, u =>
                {
                    if (file == null || S.Find(EntityKind(entity), code) == null) return Results.NotFound($"{entity} {code} or its file not found");
                    if (bytes.Length > S.Data.Settings.MaxUploadBytes) return Results.Problem("File too large", statusCode: StatusCodes.Status500InternalServerError);
                    return Json(S.Upload(EntityKind(entity), code, file.FileName, bytes));
                });
            });

            _App.MapGet("{entity:regex(^(asset|problem|workorder)$)}/File", (HttpContext c, string entity) => Secured(c, S, u =>
            {
                var codeKey = c.Request.Query.Keys.FirstOrDefault(k => k.EndsWith("Code", StringComparison.OrdinalIgnoreCase) && !k.Equals("FileCode", StringComparison.OrdinalIgnoreCase));
                var file = S.FilesOf(EntityKind(entity), codeKey == null ? null : Q(c, codeKey)).FirstOrDefault(f => f.FileCode == QInt(c, "FileCode"));
                return file == null ? Results.NotFound() : Results.File(file.Data, "application/octet-stream", file.Name);
            }));

            #endregion
        }

        /// <summary>The envelope of a single job's status; an unknown job is a business error (Success=false).</summary>
        static IResult JobReply(Func<UiEntityUpdateStatus> _Action)
        {
            try { return Json(Envelope(_Action())); }
            catch (JobException exception) { return Json(new JsonResponse { Success = false, Error = exception.Message }); }
        }
    }
}
