/*
 * Holds one work order as a Realm-stored object that also feeds list, filter, sort and summary
 * screens. The stored scalar and link properties read and write through Realm's accessors once the
 * object is managed, and through a private backing field plus a PropertyChanged notification
 * before that, so one instance works both as a detached draft and as a stored row. The
 * constructors that take a Realm build an unmanaged order from either an IUiWorkOrderMini record
 * or a UiEntityUpdate, resolving linked records and preset answers from that Realm. UpdateEntity
 * later applies a UiEntityUpdate as a patch in which blank values mostly leave existing data
 * alone. The display and filter members derive their text from the linked location, priority,
 * status, asset summary and people records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Members written below with an ISummaryListItem., IFilterable., IWorkOrderSummary. or
	/// ISortable. prefix are explicit implementations, so callers reach them only through a
	/// reference of that interface type, not through a WorkOrder variable.
	/// </summary>
	public class WorkOrder : RealmObject, IWorkOrder, IWorkOrderSummary, ISummaryListItem, IMoreText, IExtraDetails, ISearchable, IFilterable, ISortable, ITasks, IListPresetAnswers, IUpdatable
    {
        /// <summary>
        /// Backing fields for the scalar properties are used only while the object is unmanaged;
        /// once Realm manages the object, each property goes to Realm and these fields keep
        /// whatever they last held.
        /// </summary>
        string code = null;
        string description = null;
        string problemCode = null;
        string statusCode = null;
		string priorityCode = null;
		string moreText = null;
		string callerCode = null;
		string engineerCode = null;
		string locationCode = null;
		string assetCode = null;
		string assetBarcode = null;
		string taskCode = null;
		string presetClassCode = null;
        double latitude;
        double longitude;
        string serviceNotes = null;
        string safetyNotes = null;
        DateTimeOffset dateRaised;
        DateTimeOffset serviceDateTime;
        string userKey1 = null;
        string userKey2 = null;
        /// <summary>
        /// Unlike the scalar fields, these four list fields are caches: each list getter fills its
        /// field on first access and returns that same list on every later call, whether it came
        /// from Realm or was a new List.
        /// </summary>
        IList<PresetAnswer> presetAnswers = null;
        IList<PresetAnswer> globalPresetAnswers = null;
        IList<WorkOrderActions> actions = null;
        IList<FileDetails> files = null;
        /// <summary>
        /// Backing fields for the linked records, again consulted only while the object is
        /// unmanaged.
        /// </summary>
        Locations location = null;
        Priorities priority = null;
        WorkOrderStatuses workOrderStatuses = null;
        AssetSummary assetSummary = null;

        /// <summary>
        /// Primary key of the order. A managed write goes through SetStringValueUnique rather than
        /// the SetStringValue used by the other string properties, and both constructors set it
        /// first because later steps, such as building preset answers, pass Code on.
        /// </summary>
        [PrimaryKey]
		public string Code
        {
            get
            {
                // The string given to GetStringValue and SetStringValue is the persisted property
                // name, so renaming a property without changing these strings breaks the mapping
                // to the stored column.
                if (IsManaged)
                    return GetStringValue("Code");

                return code;
            }
            set
            {
                if (IsManaged)
                    SetStringValueUnique("Code", value);
                else
                {
                    code = value;
                    // Only the unmanaged branch raises PropertyChanged by hand; the managed branch
                    // leaves change notification to Realm.
                    RaisePropertyChanged("Code");
                }
            }
        }

        public string Description
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("Description");

                return description;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("Description", value);
                else
                {
                    description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        public string ProblemCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("ProblemCode");

                return problemCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("ProblemCode", value);
                else
                {
                    problemCode = value;
                    RaisePropertyChanged("ProblemCode");
                }
            }
        }

        public string StatusCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("StatusCode");

                return statusCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("StatusCode", value);
                else
                {
                    statusCode = value;
                    RaisePropertyChanged("StatusCode");
                }
            }
        }

        public string PriorityCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("PriorityCode");

                return priorityCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("PriorityCode", value);
                else
                {
                    priorityCode = value;
                    RaisePropertyChanged("PriorityCode");
                }
            }
        }

        public string MoreText
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("MoreText");

                return moreText;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("MoreText", value);
                else
                {
                    moreText = value;
                    RaisePropertyChanged("MoreText");
                }
            }
        }

        public string CallerCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("CallerCode");

                return callerCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("CallerCode", value);
                else
                {
                    callerCode = value;
                    RaisePropertyChanged("CallerCode");
                }
            }
        }

        public string EngineerCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("EngineerCode");

                return engineerCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("EngineerCode", value);
                else
                {
                    engineerCode = value;
                    RaisePropertyChanged("EngineerCode");
                }
            }
        }

        public string LocationCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("LocationCode");

                return locationCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("LocationCode", value);
                else
                {
                    locationCode = value;
                    RaisePropertyChanged("LocationCode");
                }
            }
        }

        /// <summary>
        /// Indexed so Realm queries that filter work orders by AssetCode can use an index instead
        /// of scanning every order.
        /// </summary>
        [Indexed]
        public string AssetCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("AssetCode");

                return assetCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("AssetCode", value);
                else
                {
                    assetCode = value;
                    RaisePropertyChanged("AssetCode");
                }
            }
        }

        public string AssetBarcode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("AssetBarcode");

                return assetBarcode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("AssetBarcode", value);
                else
                {
                    assetBarcode = value;
                    RaisePropertyChanged("AssetBarcode");
                }
            }
        }

        /// <summary>
        /// Barcode simply mirrors AssetBarcode, while RFID and IsRFIDASCII are fixed values marked
        /// [Ignored] so Realm keeps them out of the stored schema.
        /// </summary>
        public string Barcode => AssetBarcode;
        [Ignored] public string RFID => string.Empty;
        [Ignored] public bool IsRFIDASCII => false;

        public string TaskCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("TaskCode");

                return taskCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("TaskCode", value);
                else
                {
                    taskCode = value;
                    RaisePropertyChanged("TaskCode");
                }
            }
        }

        public string PresetClassCode
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("PresetClassCode");

                return presetClassCode;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("PresetClassCode", value);
                else
                {
                    presetClassCode = value;
                    RaisePropertyChanged("PresetClassCode");
                }
            }
        }

        /// <summary>
        /// An order whose coordinates were never set reads 0 here, and UpdateEntity treats 0 as no
        /// value, so a coordinate cannot be patched back to exactly 0.
        /// </summary>
        public double Latitude
        {
            get
            {
                if (IsManaged)
                    return GetDoubleValue("Latitude");

                return latitude;
            }
            set 
            { 
                if (IsManaged)
                    SetDoubleValue("Latitude", value); 
                else
                {
                    latitude = value;
                    RaisePropertyChanged("Latitude");
                }
            }
        }

        public double Longitude
        {
            get 
            {
                if (IsManaged)
                    return GetDoubleValue("Longitude");

                return longitude;
            }
            set
            {
                if (IsManaged)
                    SetDoubleValue("Longitude", value);
                else
                {
                    longitude = value;
                    RaisePropertyChanged("Longitude");
                }
            }
        }

        public string ServiceNotes {
            get 
            {
                if (IsManaged)
                    return GetStringValue("ServiceNotes");

                return serviceNotes;
            }
            set 
            { 
                if (IsManaged)
                    SetStringValue("ServiceNotes", value);
                else
                {
                    serviceNotes = value;
                    RaisePropertyChanged("ServiceNotes");
                }        
            }
		}

		public string SafetyNotes
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("SafetyNotes");

                return safetyNotes;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("SafetyNotes", value);
                else
                {
                    safetyNotes = value;
                    RaisePropertyChanged("SafetyNotes");
                }
            }
        }

        /// <summary>
        /// An unset date is default(DateTimeOffset), whose Year is 1; the display and sort members
        /// below rely on that year as the empty marker.
        /// </summary>
        public DateTimeOffset DateRaised
        {
            get
            {
                if (IsManaged)
                    return GetDateTimeOffsetValue("DateRaised");

                return dateRaised;
            }
            set
            {
                if (IsManaged)
                    SetDateTimeOffsetValue("DateRaised", value);
                else
                {
                    dateRaised = value;
                    RaisePropertyChanged("DateRaised");
                }
            }
        }

        public DateTimeOffset ServiceDateTime
        {
            get
            {
                if (IsManaged)
                    return GetDateTimeOffsetValue("ServiceDateTime");

                return serviceDateTime;
            }
            set
            {
                if (IsManaged)
                    SetDateTimeOffsetValue("ServiceDateTime", value);
                else
                {
                    serviceDateTime = value;
                    RaisePropertyChanged("ServiceDateTime");
                }
            }
        }

        public string UserKey1
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("UserKey1");

                return userKey1;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("UserKey1", value);
                else
                {
                    userKey1 = value;
                    RaisePropertyChanged("UserKey1");
                }
            }
        }

        public string UserKey2
        {
            get
            {
                if (IsManaged)
                    return GetStringValue("UserKey2");

                return userKey2;
            }
            set
            {
                if (IsManaged)
                    SetStringValue("UserKey2", value);
                else
                {
                    userKey2 = value;
                    RaisePropertyChanged("UserKey2");
                }
            }
        }

        public IList<PresetAnswer> PresetAnswers
        {
            get
            {
                // Lazily created on first read and cached in the field, so a caller adding to the
                // returned list changes the list this object holds.
                if (presetAnswers == null)
                {
                    if (IsManaged)
                    {
                        // For a managed object the list is Realm's own collection, so adding to it
                        // stores the item in the Realm relationship.
                        presetAnswers = GetListValue<PresetAnswer>("PresetAnswers");
                    }
                    else
                    {
                        // For an unmanaged object a plain List holds the items in memory; the
                        // constructors fill it before the object is added to a Realm.
                        presetAnswers = new List<PresetAnswer>();
                    }
                }
                return presetAnswers;
            }
        }

        public IList<PresetAnswer> GlobalPresetAnswers
        {
            get
            {
                if (globalPresetAnswers == null)
                {
                    if (IsManaged)
                    {
                        globalPresetAnswers = GetListValue<PresetAnswer>("GlobalPresetAnswers");
                    }
                    else
                    {
                        globalPresetAnswers = new List<PresetAnswer>();
                    }
                }
                return globalPresetAnswers;
            }
        }

        public IList<WorkOrderActions> Actions
        {
            get
            {
                if (actions == null)
                {
                    if (IsManaged)
                    {
                        actions = GetListValue<WorkOrderActions>("Actions");
                    }
                    else
                    {
                        actions = new List<WorkOrderActions>();
                    }
                }
                return actions;
            }
        }

        public IList<FileDetails> Files
        {
            get
            {
                if (files == null)
                {
                    if (IsManaged)
                    {
                        files = GetListValue<FileDetails>("Files");
                    }
                    else
                    {
                        files = new List<FileDetails>();
                    }
                }
                return files;
            }
        }

        /// <summary>
        /// Link to the Locations record; the UiEntityUpdate constructor and UpdateEntity resolve it
        /// from LocationCode against the supplied Realm, while the IUiWorkOrderMini constructor
        /// leaves it unset.
        /// </summary>
        public Locations Location
        {
            get
            {
                if (IsManaged)
                    return GetObjectValue<Locations>("Location");

                return location;
            }
            set
            {
                if (IsManaged)
                    SetObjectValue("Location", value);
                else
                {
                    location = value;
                    RaisePropertyChanged("Location");
                }
            }
        }

        public Priorities Priority
        {
            get
            {
                if (IsManaged)
                    return GetObjectValue<Priorities>("Priority");

                return priority;
            }
            set
            {
                if (IsManaged)
                    SetObjectValue("Priority", value);
                else
                {
                    priority = value;
                    RaisePropertyChanged("Priority");
                }
            }
        }

        public WorkOrderStatuses WorkOrderStatuses
        {
            get
            {
                if (IsManaged)
                    return GetObjectValue<WorkOrderStatuses>("WorkOrderStatuses");

                return workOrderStatuses;
            }
            set
            {
                if (IsManaged)
                    SetObjectValue("WorkOrderStatuses", value);
                else
                {
                    workOrderStatuses = value;
                    RaisePropertyChanged("WorkOrderStatuses");
                }
            }
        }

        public AssetSummary AssetSummary
        {
            get
            {
                if (IsManaged)
                    return GetObjectValue<AssetSummary>("AssetSummary");

                return assetSummary;
            }
            set
            {
                if (IsManaged)
                    SetObjectValue("AssetSummary", value);
                else
                {
                    assetSummary = value;
                    RaisePropertyChanged("AssetSummary");
                }
            }
        }
        //====================================================================
        // ISummaryListItem
        //====================================================================
        #region ISummaryListItem

        string ISummaryListItem.LocationDisplay => Location?.Description;
        /// <summary>
        /// Work orders carry no cost centre or condition, so those display members are null and the
        /// condition colour is an empty Color.
        /// </summary>
        string ISummaryListItem.CostCentreDisplay => null;
        string ISummaryListItem.PriorityDisplay => Priority?.DisplayName;
        string ISummaryListItem.StatusDisplay => WorkOrderStatuses?.DisplayName;
        /// <summary>
        /// The status colour is parsed from the linked status's DisplayColour; with no status
        /// linked, null is passed to the parser.
        /// </summary>
        Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(WorkOrderStatuses?.DisplayColour);
        string ISummaryListItem.ConditionDisplay => null;
        /// <summary>
        /// new Color() is the default struct, equal to Color.Empty, meaning no colour is assigned.
        /// </summary>
        Color ISummaryListItem.ConditionColour => new Color();

        string ISummaryListItem.DateTimeDisplay
        {
            get
            {
                // Year 1 means ServiceDateTime was never set or failed to parse, so the list shows
                // a blank instead of a year-1 date. Otherwise the value is shifted to the device's
                // local time and shown as day without leading zero, abbreviated month, four-digit
                // year and a 12-hour clock with the culture's AM/PM designator.
                if (ServiceDateTime.Year == 1)
                    return string.Empty;
                else
                    return ServiceDateTime.ToLocalTime().ToString("d MMM yyyy hh:mm tt");
            }
        }

        #endregion
        //====================================================================
        // IFilterable
        //====================================================================
        #region IFilterable

        DateTime? IFilterable.ServiceDateTime => ServiceDateTime.LocalDateTime;
        string IFilterable.PersonCode => null;
        string IFilterable.OwnerCode => null;
        string IFilterable.CostCentreCode => null;
        string IFilterable.EscalationCode => null;
        /// <summary>
        /// Falls back to an empty string rather than null when no location is linked, unlike the
        /// null returned by the members that do not apply.
        /// </summary>
        string IFilterable.LocationHierarchyKey => Location?.HierarchyKey ?? string.Empty;
        string IFilterable.PersonHierarchyKey => null;

        string IFilterable.EngineerHierarchyKey
        {
            get
            {
                // Opens a Realm from the shared configuration instead of using this object's own
                // Realm, so it works whether or not this order is managed; every access runs a
                // fresh query, which adds up when a filter reads it for many orders.
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // Takes the first person whose Code equals EngineerCode; if none matches, the
                // hierarchy key comes back as an empty string.
                People engineer = realm.All<People>().FirstOrDefault(x => x.Code == EngineerCode);
                return engineer?.HierarchyKey ?? string.Empty;
            }
        }

        string IFilterable.CallerHierarchyKey
        {
            get
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // Same lookup as for the engineer, keyed on CallerCode.
                People caller = realm.All<People>().FirstOrDefault(x => x.Code == CallerCode);
                return caller?.HierarchyKey ?? string.Empty;
            }
        }
        string IFilterable.OwnerHierarchyKey => null;
        string IFilterable.CostCentreHierarchyKey => null;

        #endregion
        //====================================================================
        // IWorkOrderSummary
        //====================================================================
        #region IWorkOrderSummary

        string IWorkOrderSummary.DateRaisedDisplay
        {
            get
            {
                // Same year-1 empty check and format as the service date display, applied to
                // DateRaised.
                if (DateRaised.Year == 1)
                    return string.Empty;
                else
                    return DateRaised.ToLocalTime().ToString("d MMM yyyy hh:mm tt");
            }
        }

        #endregion
        //====================================================================
        // ISortable
        //====================================================================
        #region ISortable

        string ISortable.SerialNumber => null;
        /// <summary>
        /// Never null: a DateTimeOffset always converts to a non-null nullable, so an unset date
        /// takes part in sorting as the year-1 default and lands before every real date in
        /// ascending order.
        /// </summary>
        DateTimeOffset? ISortable.Date => ServiceDateTime;
        /// <summary>
        /// Issue and return dates come from the linked asset summary and are null when no summary
        /// is linked.
        /// </summary>
        DateTimeOffset? ISortable.IssueDateTime => AssetSummary?.IssueDateTime;
        DateTimeOffset? ISortable.ReturnDateTime => AssetSummary?.ReturnDateTime;
        DateTimeOffset? ISortable.CreationDate => DateRaised;

        #endregion

        /// <summary>
        /// Realm creates managed instances through the parameterless constructor; [Preserve] stops
        /// the linker from removing it because no code calls it directly.
        /// </summary>
        [Preserve]
		 public WorkOrder() { }

		 /// <summary>
		 /// Builds an unmanaged order from an IUiWorkOrderMini record. Because the new object is
		 /// not yet managed, every setter here writes its backing field and raises PropertyChanged;
		 /// the Realm is used only for lookups. Missing text values become empty strings rather
		 /// than null.
		 /// </summary>
		 public WorkOrder(IUiWorkOrderMini _UiWorkOrderMini, Realm _Realm)
        {
            Code = _UiWorkOrderMini.Code;
            Description = _UiWorkOrderMini.Description ?? string.Empty;
            ProblemCode = _UiWorkOrderMini.ProblemCode ?? string.Empty;
            StatusCode = _UiWorkOrderMini.StatusCode ?? string.Empty;
            PriorityCode = _UiWorkOrderMini.PriorityCode ?? string.Empty;
            MoreText = _UiWorkOrderMini.MoreText ?? string.Empty;
            CallerCode = _UiWorkOrderMini.CallerCode ?? string.Empty;
            EngineerCode = _UiWorkOrderMini.EngineerCode ?? string.Empty;
            LocationCode = _UiWorkOrderMini.LocationCode ?? string.Empty;
            AssetCode = _UiWorkOrderMini.AssetCode ?? string.Empty;
            // The barcode comes from the record's attached asset when there is one, otherwise it
            // starts empty and may be filled by the lookup below.
            AssetBarcode = _UiWorkOrderMini.WorkOrderAsset?.Barcode ?? string.Empty;
            TaskCode = _UiWorkOrderMini.TaskCode ?? string.Empty;
            PresetClassCode = _UiWorkOrderMini.PresetClassCode ?? string.Empty;
            Latitude = _UiWorkOrderMini.Latitude;
            Longitude = _UiWorkOrderMini.Longitude;
            MoreText = _UiWorkOrderMini.MoreText ?? string.Empty;
            // The asset summary is built from the record's attached asset.
            AssetSummary = new AssetSummary(_UiWorkOrderMini.WorkOrderAsset);

            // Falls back to the stored Asset when the record names an asset but carries no
            // barcode, such as AssetCode set with WorkOrderAsset null; if no Asset has that key,
            // AssetBarcode stays empty.
            if (!string.IsNullOrEmpty(AssetCode) && string.IsNullOrEmpty(AssetBarcode))
            {
                var asset = _Realm.Find<Asset>(AssetCode);
                if (asset != null)
                    AssetBarcode = asset.Barcode;
            }

            // TryParse uses the current culture; when it fails DateRaised keeps its year-1
            // default, which the display members show as blank.
            if (DateTimeOffset.TryParse(_UiWorkOrderMini.DateRaised, out DateTimeOffset dateRaised))
                DateRaised = dateRaised;

            // The date and time arrive as separate strings joined by a space. A date-only string
            // still parses, to midnight, and a time-only string parses with the current date; when
            // the string holds no offset the local time zone's offset is assumed.
            if (DateTimeOffset.TryParse($"{_UiWorkOrderMini.ServiceDate} {_UiWorkOrderMini.ServiceTime}", out DateTimeOffset serviceDateTime))
                ServiceDateTime = serviceDateTime;

            SafetyNotes = _UiWorkOrderMini.SafetyNote ?? string.Empty;
            ServiceNotes = _UiWorkOrderMini.ServiceNote ?? string.Empty;
            UserKey1 = _UiWorkOrderMini.UserKey1 ?? string.Empty;
            UserKey2 = _UiWorkOrderMini.UserKey2 ?? string.Empty;
        }

		/// <summary>
		/// Builds an unmanaged order from a key/value entity update. Absent keys give null from
		/// TryGetValue and fall back to empty strings, except UserKey1, which stays null when
		/// absent or blank. The Realm.Add calls here need an open write transaction on _Realm.
		/// </summary>
		public WorkOrder(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            // The order's primary key is taken from the update's PhoneCode, and it must be set
            // before the preset answers below, which take Code.
            Code = _UiEntityUpdate.PhoneCode;
            _UiEntityUpdate.Items.TryGetValue("Description", out string description);
            Description = description ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue("ServiceDate", out string serviceDate);
            _UiEntityUpdate.Items.TryGetValue("ServiceTime", out string serviceTime);
            // Unlike UpdateEntity, the result is assigned even when parsing fails, leaving the
            // year-1 default that displays as blank.
            DateTimeOffset.TryParse($"{serviceDate} {serviceTime}", out DateTimeOffset serviceDateTime);
            ServiceDateTime = serviceDateTime;

            _UiEntityUpdate.Items.TryGetValue("AssetCode", out string assetCode);
            AssetCode = assetCode ?? string.Empty;
            // The barcode always comes from the stored Asset with this code; with no match it is
            // empty.
            AssetBarcode = _Realm.Find<Asset>(AssetCode)?.Barcode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue("LocationCode", out string locationCode);
            LocationCode = locationCode ?? string.Empty;
            // Only non-folder locations qualify, so a code that belongs only to a folder leaves
            // Location unset while LocationCode still holds the code.
            if (!string.IsNullOrEmpty(locationCode))
                Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == locationCode && x.IsFolder == false);

            _UiEntityUpdate.Items.TryGetValue("EngineerCode", out string engineerCode);
            EngineerCode = engineerCode ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue("StatusCode", out string statusCode);
            StatusCode = statusCode ?? string.Empty;
            // Status and priority are found by primary key; an unknown code leaves the link null
            // while the code string is kept.
            if (!string.IsNullOrEmpty(statusCode))
                WorkOrderStatuses = _Realm.Find<WorkOrderStatuses>(statusCode);

            _UiEntityUpdate.Items.TryGetValue("PriorityCode", out string priorityCode);
            PriorityCode = priorityCode ?? string.Empty;
            if (!string.IsNullOrEmpty(priorityCode))
                Priority = _Realm.Find<Priorities>(priorityCode);

            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out string presetClassCode);
            PresetClassCode = presetClassCode ?? string.Empty;
            // Every question of the order's preset class gets a blank answer, created with false
            // as its third argument and stored with Realm.Add's update flag set, which overwrites
            // an existing stored answer with the same key instead of failing.
            WorkOrderPresetClasses presetClass = _Realm.Find<WorkOrderPresetClasses>(PresetClassCode);
            if (presetClass != null)
            {
                foreach (PresetQuestion question in presetClass.PresetQuestions)
                {
                    // Code was set at the top of this constructor, so each answer carries this
                    // order's key.
                    PresetAnswer questionItem = new PresetAnswer(question, Code, false);
                    PresetAnswers.Add(questionItem);
                    _Realm.Add(questionItem, true);
                }
            }

            // Only the first class marked global is used; its questions become answers created
            // with true as the third argument and are kept in GlobalPresetAnswers, separate from
            // the class-specific answers.
            WorkOrderPresetClasses presetClassGlobal = _Realm.All<WorkOrderPresetClasses>().FirstOrDefault(q => q.IsGlobal == true);
            if (presetClassGlobal != null)
            {
                foreach (PresetQuestion question in presetClassGlobal.PresetQuestions)
                {
                    PresetAnswer questionItem = new PresetAnswer(question, Code, true);
                    GlobalPresetAnswers.Add(questionItem);
                    _Realm.Add(questionItem, true);
                }
            }

            _UiEntityUpdate.Items.TryGetValue("Latitude", out string latitude);
            // double.TryParse uses the current culture and yields 0 on a missing or unparsable
            // value, so such an order starts at coordinates 0.
            double.TryParse(latitude, out double latitudeValue);
            Latitude = latitudeValue;

            _UiEntityUpdate.Items.TryGetValue("Longitude", out string longitude);
            double.TryParse(longitude, out double longitudeValue);
            Longitude = longitudeValue;

            _UiEntityUpdate.Items.TryGetValue("MoreText", out string moreText);
            MoreText = moreText ?? string.Empty;

            _UiEntityUpdate.Items.TryGetValue("UserKey1", out string userKey1);
            // Only a non-empty value is copied, leaving UserKey1 null otherwise, whereas UserKey2
            // below becomes an empty string.
            if (!string.IsNullOrEmpty(userKey1))
                UserKey1 = userKey1;

            _UiEntityUpdate.Items.TryGetValue("UserKey2", out string userKey2);
            UserKey2 = userKey2 ?? string.Empty;
        }

        /// <summary>
        /// Applies an entity update as a patch: most fields change only when the update carries a
        /// non-empty value, so a blank entry cannot clear existing data. When this order is
        /// managed, every setter here and the Realm.Add calls need an open write transaction on
        /// _Realm.
        /// </summary>
        public void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            _UiEntityUpdate.Items.TryGetValue("Description", out string description);
            if (!string.IsNullOrEmpty(description))
                Description = description;

            _UiEntityUpdate.Items.TryGetValue("ServiceDate", out string serviceDate);
            _UiEntityUpdate.Items.TryGetValue("ServiceTime", out string serviceTime);
            DateTimeOffset.TryParse($"{serviceDate} {serviceTime}", out DateTimeOffset serviceDateTime);
            // A failed parse leaves the year-1 default, so Year != 1 separates a real date from no
            // date; an unparsable or missing date keeps the current ServiceDateTime.
            if (serviceDateTime.Year != 1)
                ServiceDateTime = serviceDateTime;

            // Unlike the other fields, the asset is replaced whenever the key is present, even
            // with an empty or null value, which clears AssetCode and empties AssetBarcode; the
            // barcode is always refreshed from the stored Asset.
            if (_UiEntityUpdate.Items.TryGetValue("AssetCode", out string assetCode))
            {
                AssetCode = assetCode ?? string.Empty;
                AssetBarcode = _Realm.Find<Asset>(AssetCode)?.Barcode ?? string.Empty;
            }

            _UiEntityUpdate.Items.TryGetValue("LocationCode", out string locationCode);
            if (!string.IsNullOrEmpty(locationCode))
            {
                LocationCode = locationCode;
                // Location is re-resolved with the same non-folder rule as the constructor; a code
                // with no matching location sets the link to null while LocationCode takes the new
                // code.
                Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == locationCode && x.IsFolder == false);
            }

            _UiEntityUpdate.Items.TryGetValue("EngineerCode", out string engineerCode);
            if (!string.IsNullOrEmpty(engineerCode))
                EngineerCode = engineerCode;

            _UiEntityUpdate.Items.TryGetValue("StatusCode", out var statusCode);
            if (!string.IsNullOrEmpty(statusCode))
            {
                StatusCode = statusCode;
                // Status and priority links are looked up again by key whenever a new code
                // arrives; an unknown code nulls the link.
                WorkOrderStatuses = _Realm.Find<WorkOrderStatuses>(statusCode);
            }

            _UiEntityUpdate.Items.TryGetValue("PriorityCode", out var priorityCode);
            if (!string.IsNullOrEmpty(priorityCode))
            {
                PriorityCode = priorityCode;
                Priority = _Realm.Find<Priorities>(priorityCode);
            }

            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out string presetClassCode);
            // The preset class lookup below uses PresetClassCode as it stands after this step, the
            // new code when one was supplied and the existing one otherwise.
            if (!string.IsNullOrEmpty(presetClassCode))
                PresetClassCode = presetClassCode;

            // Collected answers keyed by question code, so each supplied value can be matched to
            // its answer object after any missing answers are created.
            var PresetAnswerDict = new Dictionary<string, string>();
            var GlobalPresetAnswerDict = new Dictionary<string, string>();

            WorkOrderPresetClasses presetClass = _Realm.Find<WorkOrderPresetClasses>(PresetClassCode);
            if (presetClass != null)
            {
                foreach (PresetQuestion question in presetClass.PresetQuestions)
                {
                    // Answers arrive under keys made of the prefix Preset_ and the question code;
                    // blank answers are ignored, so an update cannot clear an answer.
                    _UiEntityUpdate.Items.TryGetValue($"Preset_{question.Code}", out string answer);
                    if (!string.IsNullOrEmpty(answer))
                        PresetAnswerDict.Add(question.Code, answer);
                    // Creates a blank answer for any question of the class that this order does
                    // not yet have, which happens when the class gained questions or
                    // PresetClassCode changed. The answer is stored with Realm.Add's update flag
                    // off, unlike the constructors.
                    if (!PresetAnswers.Any(p => p.Code.Equals(question.Code)))
                    {
                        PresetAnswer questionItem = new PresetAnswer(question, Code, false);
                        PresetAnswers.Add(questionItem);
                        _Realm.Add(questionItem, false);
                    }
                }
                // Writes each supplied answer into the matching answer object only when it differs
                // from the stored Data. For example, a class with questions Q1 and Q2, an existing
                // answer Q1 holding No, and an update with Preset_Q1 set to Yes leaves Q1 holding
                // Yes and adds a blank Q2 answer. Answers whose questions are no longer in the
                // class are left untouched.
                foreach (var presetAnswer in PresetAnswers)
                    if (PresetAnswerDict.ContainsKey(presetAnswer.Code))
                        if (!PresetAnswerDict[presetAnswer.Code].Equals(presetAnswer.Data))
                            presetAnswer.Data = PresetAnswerDict[presetAnswer.Code];
            }

            // Same create-then-sync steps for the first global preset class, reading keys prefixed
            // GlobalPreset_ and working on GlobalPresetAnswers.
            WorkOrderPresetClasses presetClassGlobal = _Realm.All<WorkOrderPresetClasses>().FirstOrDefault(q => q.IsGlobal == true);
            if (presetClassGlobal != null)
            {
                foreach (PresetQuestion question in presetClassGlobal?.PresetQuestions)
                {
                    _UiEntityUpdate.Items.TryGetValue($"GlobalPreset_{question.Code}", out string answer);
                    if (!string.IsNullOrEmpty(answer))
                        GlobalPresetAnswerDict.Add(question.Code, answer);
                    if (!GlobalPresetAnswers.Any(p => p.Code.Equals(question.Code)))
                    {
                        PresetAnswer questionItem = new PresetAnswer(question, Code, true);
                        GlobalPresetAnswers.Add(questionItem);
                        _Realm.Add(questionItem, false);
                    }
                }
                foreach (var presetAnswer in GlobalPresetAnswers)
                    if (GlobalPresetAnswerDict.ContainsKey(presetAnswer.Code))
                        if (!GlobalPresetAnswerDict[presetAnswer.Code].Equals(presetAnswer.Data))
                            presetAnswer.Data = GlobalPresetAnswerDict[presetAnswer.Code];
            }

            _UiEntityUpdate.Items.TryGetValue("Latitude", out string latitude);
            double.TryParse(latitude, out double latitudeValue);
            // TryParse yields 0 for a missing or unparsable value, and Math.Abs(...) > 0 skips it.
            // For example, a value of 0 or text that does not parse keeps the current latitude,
            // while -33.5 is applied.
            if (Math.Abs(latitudeValue) > 0)
                Latitude = latitudeValue;

            _UiEntityUpdate.Items.TryGetValue("Longitude", out string longitude);
            double.TryParse(longitude, out double longitudeValue);
            // Same rule for longitude: only a non-zero parsed value replaces the current one.
            if (Math.Abs(longitudeValue) > 0)
                Longitude = longitudeValue;

            _UiEntityUpdate.Items.TryGetValue("MoreText", out string moreText);
            // The remaining text fields follow the patch rule: only a non-empty value overwrites.
            if (!string.IsNullOrEmpty(moreText))
                MoreText = moreText;

            _UiEntityUpdate.Items.TryGetValue("UserKey1", out string userKey1);
            if (!string.IsNullOrEmpty(userKey1))
                UserKey1 = userKey1;

            _UiEntityUpdate.Items.TryGetValue("UserKey2", out string userKey2);
            if (!string.IsNullOrEmpty(userKey2))
                UserKey2 = userKey2;
        }
    }
}
