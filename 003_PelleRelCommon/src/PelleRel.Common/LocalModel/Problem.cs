/*
 * A Realm-stored record of a reported problem, keyed by Code, that can be built from a problem
 * summary, built from a keyed set of string edits, or patched in place by a later set of edits.
 * Both edit paths read string items by property name, turn missing values into empty strings, and
 * resolve linked records (asset barcode, location, status, priority) from the Realm they are
 * given. Building from edits creates one preset answer per question of the matching problem class
 * and of the global class. Patching creates only the answers still missing and copies in supplied
 * values. The explicit interface members at the end feed list display, filtering and sorting from
 * this stored data.
 */
using System;
using Realms;
using System.Collections.Generic;
using PelleRel.Common.Interfaces;
using GalmeVio.UI.Mobile;
using System.Linq;
using System.Drawing;
using System.Resources;

namespace PelleRel.Common.LocalModel
{
    public class Problem : RealmObject, IProblem, ISearchable, IFilterable, ISortable, IListPresetAnswers, IUpdatable
    {
        /// <summary>
        /// Realm primary key, so two problems with the same Code are the same stored object.
        /// </summary>
        [PrimaryKey]
        public string Code { get; set; }

        public string Description { get; set; }

        public string ProblemTypeCode { get; set; }

        public string LocationCode { get; set; }

        public string CallerCode { get; set; }

        public string CallerFreeText { get; set; }

        public string OwnerCode { get; set; }

        public string EngineerCode { get; set; }

        public string StatusCode { get; set; }

        public string EscalationCode { get; set; }

        public string EscalationStatusCode { get; set; }

        public string PriorityCode { get; set; }

        /// <summary>
        /// Indexed so that queries by asset code avoid a full scan.
        /// </summary>
        [Indexed]
        public string AssetCode { get; set; }

        public string AssetBarcode { get; set; }

        /// <summary>
        /// Scanning lookups match problems through the asset's barcode; problems carry no RFID tag,
        /// so the two members below are fixed values and are ignored by Realm.
        /// </summary>
        public string Barcode => AssetBarcode;

        [Ignored]
        public string RFID => string.Empty;

        [Ignored]
        public bool IsRFIDASCII => false;

        public string ProblemClassCode { get; set; }

        public string MoreText { get; set; }

        public double LocationLatitude { get; set; }

        public double LocationLongitude { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// Left at default(DateTimeOffset), year 1, when no parseable required date was given;
        /// DateTimeDisplay relies on that year to show nothing.
        /// </summary>
        public DateTimeOffset RequiredDateTime { get; set; }

        public DateTimeOffset RaisedDateTime { get; set; }

        /// <summary>
        /// Getter-only lists are managed by Realm; PresetAnswers holds answers for the problem
        /// class's questions, GlobalPresetAnswers those for the global class.
        /// </summary>
        public IList<PresetAnswer> PresetAnswers { get; }

        public IList<PresetAnswer> GlobalPresetAnswers { get; }

        public IList<ProblemActions> Actions { get; }

        public IList<FileDetails> Files { get; }

        public Locations Location { get; set; }

        public Priorities Priority { get; set; }

        public ProblemStatuses ProblemStatuses { get; set; }

        public AssetSummary AssetSummary { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public DateTimeOffset? UserDate1 { get; set; }

        public DateTimeOffset? UserDate2 { get; set; }

        /// <summary>
        /// Realm needs a parameterless constructor to materialise stored objects; Preserve keeps
        /// the linker from stripping it.
        /// </summary>
        [Preserve]
        public Problem()
        {
        }

        /// <summary>
        /// Copies a problem summary; string codes become empty rather than null, except the
        /// escalation codes and user keys, which are copied as they are.
        /// </summary>
        public Problem(IUiProblemMini _UiProblemMini, Realm _Realm)
        {
            Code = _UiProblemMini.Code;
            Description = _UiProblemMini.Description ?? string.Empty;

            ProblemTypeCode = _UiProblemMini.ProblemTypeCode ?? string.Empty;
            LocationCode = _UiProblemMini.LocationCode ?? string.Empty;
            CallerCode = _UiProblemMini.CallerCode ?? string.Empty;
            CallerFreeText = _UiProblemMini.CallerFreeText ?? string.Empty;
            OwnerCode = _UiProblemMini.OwnerCode ?? string.Empty;
            EngineerCode = _UiProblemMini.EngineerCode ?? string.Empty;
            StatusCode = _UiProblemMini.StatusCode ?? string.Empty;
            PriorityCode = _UiProblemMini.PriorityCode ?? string.Empty;
            AssetCode = _UiProblemMini.AssetCode ?? string.Empty;
            // A missing asset or barcode gives an empty string here, which lets the Realm lookup
            // below fill it in.
            AssetBarcode = _UiProblemMini.ProblemAsset?.Barcode ?? string.Empty;

            ProblemClassCode = _UiProblemMini.ProblemClassCode ?? string.Empty;
            MoreText = _UiProblemMini.MoreText ?? string.Empty;
            LocationLatitude = _UiProblemMini.LocationLatitude;
            LocationLongitude = _UiProblemMini.LocationLongitude;
            Latitude = _UiProblemMini.Latitude;
            Longitude = _UiProblemMini.Longitude;
            EscalationCode = _UiProblemMini.EscalationCode;
            EscalationStatusCode = _UiProblemMini.EscalationStatusCode;

            AssetSummary = new AssetSummary(_UiProblemMini.ProblemAsset);

            // Only looks the asset up when a code exists but the summary carried no barcode, so a
            // barcode already supplied is never replaced.
            if (!string.IsNullOrEmpty(AssetCode) && string.IsNullOrEmpty(AssetBarcode))
            {
                var asset = _Realm.Find<Asset>(AssetCode);

                if (asset != null)
                {
                    AssetBarcode = asset.Barcode;
                }
            }

            // Date and time arrive as separate strings joined by a space; when both are null the
            // text is a single space, TryParse fails and RequiredDateTime stays at year 1.
            if (DateTimeOffset.TryParse(_UiProblemMini.RequiredDate + " " + _UiProblemMini.TimeRequired, out var dateRequired))
            {
                RequiredDateTime = dateRequired;
            }
            
            if (DateTimeOffset.TryParse(_UiProblemMini.DateRaised + " " + _UiProblemMini.TimeRaised, out var dateRaised))
            {
                RaisedDateTime = dateRaised;
            }

            UserKey1 = _UiProblemMini.UserKey1;
            UserKey2 = _UiProblemMini.UserKey2;
            // Unparseable or missing user dates leave the nullable fields null.
            if (DateTimeOffset.TryParse(_UiProblemMini.UserDate1, out var userDate1))
            {
                UserDate1 = userDate1;
            }

            if (DateTimeOffset.TryParse(_UiProblemMini.UserDate2, out var userDate2))
            {
                UserDate2 = userDate2;
            }
        }

        /// <summary>
        /// Builds a new problem from edit items keyed by property name; TryGetValue leaves the out
        /// variable null for a missing key, so absent fields become empty strings.
        /// </summary>
        public Problem(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            // The identity comes from PhoneCode, not from an item, so it is set whether or not the
            // items carry a code.
            Code = _UiEntityUpdate.PhoneCode;

            _UiEntityUpdate.Items.TryGetValue(nameof(Description), out var description);
            Description = description ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(ProblemTypeCode), out var problemTypeCode);
            ProblemTypeCode = problemTypeCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(CallerCode), out var callerCode);
            CallerCode = callerCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(OwnerCode), out var ownerCode);
            OwnerCode = ownerCode ?? string.Empty ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(EngineerCode), out var engineerCode);
            EngineerCode = engineerCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue("RequiredDate", out var dateRequired);
            _UiEntityUpdate.Items.TryGetValue("TimeRequired", out var timeRequired);
            // The result is assigned even when parsing fails, giving default(DateTimeOffset) with
            // year 1, which the display treats as no date.
            DateTimeOffset.TryParse(dateRequired + " " + timeRequired, out var parsedRequired);
            RequiredDateTime = parsedRequired;

            _UiEntityUpdate.Items.TryGetValue(nameof(AssetCode), out var assetCode);
            AssetCode = assetCode ?? string.Empty;
            // The barcode is always looked up again from the stored Asset; no asset found gives an
            // empty barcode.
            AssetBarcode = _Realm.Find<Asset>(AssetCode)?.Barcode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(LocationCode), out var locationCode);
            LocationCode = locationCode ?? string.Empty;

            if (!string.IsNullOrEmpty(locationCode))
            {
                // Only non-folder locations qualify, and the first match wins if several share the
                // code.
                Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == locationCode && !x.IsFolder);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(StatusCode), out var statusCode);
            StatusCode = statusCode ?? string.Empty;
            // Status and priority records are looked up only for a non-empty code, so an empty
            // code leaves the link null and StatusDisplay or PriorityDisplay null.
            if (!string.IsNullOrEmpty(statusCode))
            {
                ProblemStatuses = _Realm.Find<ProblemStatuses>(statusCode);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(PriorityCode), out var priorityCode);
            PriorityCode = priorityCode ?? string.Empty;
            if (!string.IsNullOrEmpty(priorityCode))
            {
                Priority = _Realm.Find<Priorities>(priorityCode);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(ProblemClassCode), out var problemClassCode);
            ProblemClassCode = problemClassCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(EscalationCode), out var escalationCode);
            EscalationCode = escalationCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(EscalationStatusCode), out var escalationStatusCode);
            EscalationStatusCode = escalationStatusCode ?? string.Empty;

            // Uses ProblemClassCode set above, so the class must be read before the answers are
            // created; each question gets an answer row tied to this problem's Code.
            var CommonPreset = _Realm.Find<ProblemPresetClasses>(ProblemClassCode);
            if (CommonPreset != null)
            {
                foreach (var question in CommonPreset.PresetQuestions)
                {
                    var presetData = new PresetAnswer(question, Code, false);
                    PresetAnswers.Add(presetData);
                    // Adding with update true overwrites a stored answer with the same key;
                    // Realm.Add needs the caller to have a write transaction open.
                    _Realm.Add(presetData, true);
                }
            }

            // The first class flagged IsGlobal supplies questions that every problem gets, stored
            // separately from the class-specific answers.
            var GlobalPreset = _Realm.All<ProblemPresetClasses>().FirstOrDefault(q => q.IsGlobal);
            if (GlobalPreset != null)
            {
                foreach (var question in GlobalPreset.PresetQuestions)
                {
                    PresetAnswer presetData = new PresetAnswer(question, Code, true);
                    GlobalPresetAnswers.Add(presetData);
                    _Realm.Add(presetData, true);
                }
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(Latitude), out var latitude);
            // A missing or non-numeric coordinate parses to 0, which is stored as is.
            double.TryParse(latitude, out var parsedLatitude);
            Latitude = parsedLatitude;

            _UiEntityUpdate.Items.TryGetValue(nameof(Longitude), out var longitude);
            double.TryParse(longitude, out var parsedLongitude);
            Longitude = parsedLongitude;

            _UiEntityUpdate.Items.TryGetValue(nameof(MoreText), out var moreText);
            MoreText = moreText ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(UserDate1), out var userDate1);
            if (DateTimeOffset.TryParse(userDate1, out var parsedUserDate1)) UserDate1 = parsedUserDate1;
            _UiEntityUpdate.Items.TryGetValue(nameof(UserDate2), out var userDate2);
            if (DateTimeOffset.TryParse(userDate2, out var parsedUserDate2)) UserDate2 = parsedUserDate2;

            _UiEntityUpdate.Items.TryGetValue(nameof(UserKey1), out var userKey1);
            // User keys are set only when non-empty, so they stay null rather than empty when
            // absent.
            if (!string.IsNullOrEmpty(userKey1))
            {
                UserKey1 = userKey1;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(UserKey2), out var userKey2);
            if (!string.IsNullOrEmpty(userKey2))
            {
                UserKey2 = userKey2;
            }
        }

        /// <summary>
        /// Patches an existing problem: most fields change only when the edit carries a non-empty
        /// value, so a missing key or empty string keeps the current value.
        /// </summary>
        public void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            _UiEntityUpdate.Items.TryGetValue(nameof(Description), out var description);
            if (!string.IsNullOrEmpty(description))
            {
                Description = description;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(ProblemTypeCode), out var problemTypeCode);
            if (!string.IsNullOrEmpty(problemTypeCode))
            {
                ProblemTypeCode = problemTypeCode;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(CallerCode), out var callerCode);
            if (!string.IsNullOrEmpty(callerCode))
            {
                CallerCode = callerCode;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(OwnerCode), out var ownerCode);
            if (!string.IsNullOrEmpty(ownerCode))
            {
                OwnerCode = ownerCode;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(EngineerCode), out var engineerCode);
            if (!string.IsNullOrEmpty(engineerCode))
            {
                EngineerCode = engineerCode;
            }

            _UiEntityUpdate.Items.TryGetValue("RequiredDate", out var dateRequired);
            _UiEntityUpdate.Items.TryGetValue("TimeRequired", out var timeRequired);
            // A failed parse yields year 1, so the year check keeps the stored date unless the
            // joined text parsed.
            DateTimeOffset.TryParse(dateRequired + " " + timeRequired, out var parsedRequired);
            if (parsedRequired.Year != 1)
            {
                RequiredDateTime = parsedRequired;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(AssetCode), out var assetCode);
            // Unlike the other fields, the asset code is always overwritten; an edit without
            // AssetCode clears it and the barcode to empty strings.
            AssetCode = assetCode ?? string.Empty;
            AssetBarcode = _Realm.Find<Asset>(AssetCode)?.Barcode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue(nameof(LocationCode), out var locationCode);
            if (!string.IsNullOrEmpty(locationCode))
            {
                // The code and the resolved Location change together, so a non-empty code with no
                // matching non-folder location sets Location to null.
                LocationCode = locationCode;

                Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == locationCode && !x.IsFolder);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(StatusCode), out var statusCode);
            if (!string.IsNullOrEmpty(statusCode))
            {
                // Status and priority codes are kept in step with their linked records; an unknown
                // code sets the link to null.
                StatusCode = statusCode;
                ProblemStatuses = _Realm.Find<ProblemStatuses>(statusCode);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(PriorityCode), out var priorityCode);
            if (!string.IsNullOrEmpty(priorityCode))
            {
                PriorityCode = priorityCode;
                Priority = _Realm.Find<Priorities>(priorityCode);
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(ProblemClassCode), out var problemClassCode);
            if (!string.IsNullOrEmpty(problemClassCode))
            {
                // Updated before the preset section, so a changed class makes the new class's
                // questions get answer rows.
                ProblemClassCode = problemClassCode;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(EscalationCode), out var escalationCode);
            if (!string.IsNullOrEmpty(escalationCode))
            {
                EscalationCode = escalationCode;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(EscalationStatusCode), out var escalationStatusCode);
            if (!string.IsNullOrEmpty(escalationStatusCode))
            {
                EscalationStatusCode = escalationStatusCode;
            }

            // Supplied answers are gathered first and applied in a second pass, so answer rows
            // created in this call also receive their values.
            var questionAnswerPairs = new Dictionary<string, string>();
            var globalQuestionAnswerPairs = new Dictionary<string, string>();

            var commonPreset = _Realm.Find<ProblemPresetClasses>(ProblemClassCode);
            if (commonPreset != null)
            {
                foreach (var question in commonPreset?.PresetQuestions)
                {
                    // Answers arrive as items named "Preset_" plus the question code; empty values
                    // are skipped and keep the stored answer.
                    _UiEntityUpdate.Items.TryGetValue("Preset_" + question.Code, out var presetData);
                    if (!string.IsNullOrEmpty(presetData))
                    {
                        // Dictionary.Add throws on a repeated key, so question codes must be
                        // unique within a class.
                        questionAnswerPairs.Add(question.Code, presetData);
                    }
                    // Creates an answer only when none with this question's code exists yet;
                    // answers for questions that belong to a previous class are left in the list.
                    if (!PresetAnswers.Any(p => p.Code.Equals(question.Code)))
                    {
                        var newPresetData = new PresetAnswer(question, Code, false);
                        PresetAnswers.Add(newPresetData);
                        // Added with update false, so this relies on no stored answer already
                        // holding the new answer's key.
                        _Realm.Add(newPresetData, false);
                    }
                }
                foreach (var answer in PresetAnswers)
                {
                    // Writes only values that differ from the stored data, leaving unchanged
                    // answers untouched.
                    if (questionAnswerPairs.ContainsKey(answer.Code) && !string.Equals(questionAnswerPairs[answer.Code], answer.Data))
                    {
                        answer.Data = questionAnswerPairs[answer.Code];
                    }
                }
            }

            var GlobalPreset = _Realm.All<ProblemPresetClasses>().FirstOrDefault(q => q.IsGlobal);
            if (GlobalPreset != null)
            {
                foreach (var question in GlobalPreset?.PresetQuestions)
                {
                    // Global answers use the "GlobalPreset_" prefix and follow the same collect,
                    // create and apply steps as the class answers.
                    _UiEntityUpdate.Items.TryGetValue("GlobalPreset_" + question.Code, out var presetData);
                    if (!string.IsNullOrEmpty(presetData))
                    {
                        globalQuestionAnswerPairs.Add(question.Code, presetData);
                    }
                    if (!GlobalPresetAnswers.Any(p => p.Code.Equals(question.Code)))
                    {
                        var newPresetData = new PresetAnswer(question, Code, true);
                        GlobalPresetAnswers.Add(newPresetData);
                        _Realm.Add(newPresetData, false);
                    }
                }
                foreach (var answer in GlobalPresetAnswers)
                {
                    if (globalQuestionAnswerPairs.ContainsKey(answer.Code) && !string.Equals(globalQuestionAnswerPairs[answer.Code], answer.Data))
                    {
                        answer.Data = globalQuestionAnswerPairs[answer.Code];
                    }
                }
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(Latitude), out var latitude);
            double.TryParse(latitude, out var parsedLatitude);
            // A coordinate of exactly 0, or one that fails to parse and so becomes 0, is treated
            // as missing and keeps the current value; for example "0" leaves Latitude unchanged.
            if (Math.Abs(parsedLatitude - 0) > 0) Latitude = parsedLatitude;

            _UiEntityUpdate.Items.TryGetValue(nameof(Longitude), out var longitude);
            double.TryParse(longitude, out var parsedLongitude);
            if (Math.Abs(parsedLongitude - 0) > 0) Longitude = parsedLongitude;

            _UiEntityUpdate.Items.TryGetValue(nameof(MoreText), out var moreText);
            if (!string.IsNullOrEmpty(moreText))
            {
                MoreText = moreText;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(UserDate1), out var userDate1);
            // Only a parseable date replaces the stored one; a missing or unparseable value cannot
            // clear it.
            if (DateTimeOffset.TryParse(userDate1, out var parsedUserDate1)) UserDate1 = parsedUserDate1;
            _UiEntityUpdate.Items.TryGetValue(nameof(UserDate2), out var userDate2);
            if (DateTimeOffset.TryParse(userDate2, out var parsedUserDate2)) UserDate2 = parsedUserDate2;

            _UiEntityUpdate.Items.TryGetValue(nameof(UserKey1), out var userKey1);
            if (!string.IsNullOrEmpty(userKey1))
            {
                UserKey1 = userKey1;
            }

            _UiEntityUpdate.Items.TryGetValue(nameof(UserKey2), out var userKey2);
            if (!string.IsNullOrEmpty(userKey2))
            {
                UserKey2 = userKey2;
            }
        }

        #region Interface

        #region ISummaryListItem

        /// <summary>
        /// Null when no status record is linked.
        /// </summary>
        string ISummaryListItem.StatusDisplay => ProblemStatuses?.DisplayName;

        string ISummaryListItem.CostCentreDisplay => null;

        /// <summary>
        /// A missing status passes null to the colour parser, so the result for an unlinked status
        /// depends on that parser.
        /// </summary>
        Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(ProblemStatuses?.DisplayColour);

        string ISummaryListItem.ConditionDisplay => null;

        Color ISummaryListItem.ConditionColour => default;

        string ISummaryListItem.LocationDisplay => Location?.Description;

        string ISummaryListItem.PriorityDisplay => Priority?.DisplayName;

        /// <summary>
        /// Year 1 marks a date never set or not parsed; otherwise it is shown in local time with
        /// day without leading zero, abbreviated month, four-digit year, 12-hour time and AM/PM
        /// marker.
        /// </summary>
        string ISummaryListItem.DateTimeDisplay => RequiredDateTime.Year == 1 ? string.Empty : RequiredDateTime.ToLocalTime().ToString("d MMM yyyy hh:mm tt");

        #endregion

        #region IFilterable

        string IFilterable.PersonCode => null;

        string IFilterable.CostCentreCode => null;

        DateTime? IFilterable.ServiceDateTime => null;

        /// <summary>
        /// Empty rather than null when no location is linked, so hierarchy filters compare against
        /// an empty key.
        /// </summary>
        string IFilterable.LocationHierarchyKey => Location?.HierarchyKey ?? string.Empty;

        string IFilterable.PersonHierarchyKey => null;

        /// <summary>
        /// Each read opens a Realm instance from the shared configuration and scans People for the
        /// engineer's code, giving an empty string when no person matches; the caller and owner
        /// keys below work the same way.
        /// </summary>
        string IFilterable.EngineerHierarchyKey => Realm.GetInstance(Configuration.GetRealmConfiguration()).All<People>().FirstOrDefault(x => x.Code == EngineerCode)?.HierarchyKey ?? string.Empty;

        string IFilterable.CallerHierarchyKey => Realm.GetInstance(Configuration.GetRealmConfiguration()).All<People>().FirstOrDefault(x => x.Code == CallerCode)?.HierarchyKey ?? string.Empty;

        string IFilterable.OwnerHierarchyKey => Realm.GetInstance(Configuration.GetRealmConfiguration()).All<People>().FirstOrDefault(x => x.Code == OwnerCode)?.HierarchyKey ?? string.Empty;

        string IFilterable.CostCentreHierarchyKey => null;

        #endregion

        #region ISortable

        string ISortable.SerialNumber => null;

        /// <summary>
        /// Sorting by date uses the required date, which is year 1 when unset and so sorts before
        /// real dates in ascending order.
        /// </summary>
        DateTimeOffset? ISortable.Date => RequiredDateTime;

        /// <summary>
        /// Issue and return times come from the asset summary and are null when no summary is
        /// attached.
        /// </summary>
        DateTimeOffset? ISortable.IssueDateTime => AssetSummary?.IssueDateTime;

        DateTimeOffset? ISortable.ReturnDateTime => AssetSummary?.ReturnDateTime;

        /// <summary>
        /// Creation order follows RaisedDateTime, which stays at year 1 when the raised date failed
        /// to parse or was never set.
        /// </summary>
        DateTimeOffset? ISortable.CreationDate => RaisedDateTime;

        #endregion

        #endregion
    }
}
