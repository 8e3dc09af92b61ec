/*
 * Holds a Realm-stored snapshot of one asset, filled by one of three constructors from an asset or
 * from one of two UI record types, and serves it to lists through explicit interface members. The
 * copy constructors set only scalar codes, text and dates; the display members prefer the linked
 * Realm objects (status, condition, location, person, cost centre) and fall back to stored name
 * strings where those exist. Audit state is worked out on each read from LastAuditDate and the
 * app-wide UnauditedPeriod setting, so it changes over time without any write.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using BRARENEX.MobileBase.RFID;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Settings;
using Realms;
using HcUi = GalmeVio.UI.Mobile;

namespace PelleRel.Common.LocalModel
{
    public class AssetSummary : RealmObject, IAssetSummary, IAssetAuditSummary, ISortable
    {
        /// <summary>
        /// Code is the Realm primary key, so each asset code maps to at most one stored summary.
        /// </summary>
        [PrimaryKey]
        public string Code { get; set; }

        public string Barcode { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public string RFID { get; set; }

        public bool IsRFIDASCII { get; set; }

        public string ConditionCode { get; set; }

        /// <summary>
        /// Uses the linked Location's display name when that link is set, else the stored
        /// LocationName, which only the IUiAssetSummaryMini constructor fills.
        /// </summary>
        string ISummaryListItem.LocationDisplay => Location?.DisplayName ?? LocationName;

        string ISummaryListItem.CostCentreDisplay => CostCentre?.DisplayName ?? CostCentreName;

        string ISummaryListItem.PriorityDisplay => null;

        /// <summary>
        /// RFID is stored as received and is converted with ToAscii only on this read when
        /// IsRFIDASCII is true.
        /// </summary>
        string ISummaryListItem.RFID => IsRFIDASCII ? RFID.ToAscii() : RFID;

        string ISummaryListItem.ConditionDisplay => Condition?.DisplayName;

        Color ISummaryListItem.ConditionColour => Utilities.ParseGarveviaColour(Condition?.DisplayColour);

        string ISummaryListItem.StatusDisplay => this.AssetStatus?.DisplayName;

        Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(this.AssetStatus?.DisplayColour);

        string ISummaryListItem.DateTimeDisplay => null;

        /// <summary>
        /// UnauditedPeriod is read in minutes: with 1440, an asset counts as audited only if its
        /// last audit was within the past 24 hours of the current clock. A LastAuditDate that was
        /// never set keeps the year-1 default and falls outside the window.
        /// </summary>
        bool IAssetAuditSummary.Audited => LastAuditDate >= DateTimeOffset.Now.AddMinutes(-AppSettings.Instance.UnauditedPeriod);

        /// <summary>
        /// Year 1 marks a LastAuditDate that was never set, for example when parsing failed in a UI
        /// constructor, and shows as empty text. Otherwise the local date is shown as day without a
        /// leading zero, short month name and four-digit year.
        /// </summary>
        string IAssetAuditSummary.LastAuditDateDisplay => LastAuditDate.Year != 1 ? LastAuditDate.ToLocalTime().ToString("d MMM yyyy") : string.Empty;

        string IAssetAuditSummary.PersonDisplay => Person?.DisplayName;

        string IAssetAuditSummary.CostCentreDisplay => CostCentre?.DisplayName ?? CostCentreName;

        public string StatusCode { get; set; }

        public string LocationCode { get; set; }

        public string LocationName { get; set; }

        public string PersonCode { get; set; }

        public string PersonName { get; set; }

        public string CostCentreCode { get; set; }

        public string CostCentreName { get; set; }

        public DateTimeOffset LastAuditDate { get; set; }

        public DateTimeOffset? IssueDateTime { get; set; }

        public DateTimeOffset? ReturnDateTime { get; set; }

        public DateTimeOffset? CreationDate { get; set; }

        public AssetStatus AssetStatus { get; set; }

        public Conditions Condition { get; set; }

        public Locations Location { get; set; }

        public People Person { get; set; }

        public CostCentres CostCentre { get; set; }

        public string MoreText { get; set; }

        /// <summary>
        /// Summaries carry no priority, so PriorityCode and PriorityDisplay are null.
        /// </summary>
        public string PriorityCode => null;

        /// <summary>
        /// The generic sort date is the last audit date, so date sorting orders assets by audit
        /// recency.
        /// </summary>
        DateTimeOffset? ISortable.Date => LastAuditDate;

        DateTimeOffset? ISortable.CreationDate => CreationDate;

        DateTimeOffset? ISortable.IssueDateTime => IssueDateTime;

        DateTimeOffset? ISortable.ReturnDateTime => ReturnDateTime;

        /// <summary>
        /// Realm needs a parameterless constructor to create objects it reads back.
        /// </summary>
        public AssetSummary() { }

        /// <summary>
        /// Copies scalars only; the name fields and every linked object stay unset, so display
        /// members fall back to null. A null asset yields an empty summary.
        /// </summary>
        public AssetSummary(IAsset _Asset)
        {
            if (_Asset != null)
            {
                Code = _Asset.Code;
                Barcode = _Asset.Barcode;
                SerialNumber = _Asset.SerialNumber;
                Description = _Asset.Description;
                ConditionCode = _Asset.ConditionCode;
                StatusCode = _Asset.StatusCode;
                LocationCode = _Asset.LocationCode;
                PersonCode = _Asset.PersonCode;
                MoreText = _Asset.MoreText;
                RFID = _Asset.RFID;
                IsRFIDASCII = _Asset.IsRFIDASCII;
                LastAuditDate = _Asset.LastAuditDate;
                CreationDate = _Asset.CreationDate;
                IssueDateTime = _Asset.IssueDateTime;
                ReturnDateTime = _Asset.ReturnDateTime;
            }
        }

        /// <summary>
        /// The UI record carries dates and times as separate values that are joined with a space
        /// and parsed in the current culture. When parsing fails, LastAuditDate keeps its year-1
        /// default and the nullable dates stay null.
        /// </summary>
        public AssetSummary(HcUi.IUiAssetMini _UiAssetMini)
        {
            if (_UiAssetMini != null)
            {
                Code = _UiAssetMini.Code;
                Barcode = _UiAssetMini.Barcode;
                SerialNumber = _UiAssetMini.SerialNumber;
                Description = _UiAssetMini.Description;
                ConditionCode = _UiAssetMini.ConditionCode;
                StatusCode = _UiAssetMini.StatusCode;
                LocationCode = _UiAssetMini.LocationCode;
                PersonCode = _UiAssetMini.PersonCode;
                MoreText = _UiAssetMini.MoreText;
                RFID = _UiAssetMini.RFID;
                IsRFIDASCII = _UiAssetMini.IsRFIDASCII;

                if (DateTimeOffset.TryParse($"{_UiAssetMini.LastAuditDate} {_UiAssetMini.LastAuditTime}", out DateTimeOffset lastAuditDateTime))
                    LastAuditDate = lastAuditDateTime;
                // Creation date is parsed on its own, with no time part to join.
                if (DateTimeOffset.TryParse($"{_UiAssetMini.CreationDate}", out DateTimeOffset creationDate))
                    CreationDate = creationDate;
                if (DateTimeOffset.TryParse($"{_UiAssetMini.IssueDate} {_UiAssetMini.IssueTime}", out DateTimeOffset issueDateTime))
                    IssueDateTime = issueDateTime;
                if (DateTimeOffset.TryParse($"{_UiAssetMini.ReturnDate} {_UiAssetMini.ReturnTime}", out DateTimeOffset returnDateTime))
                    ReturnDateTime = returnDateTime;
            }
        }

        /// <summary>
        /// Unlike the other copies, this also takes location, person and cost-centre names but not
        /// MoreText.
        /// </summary>
        public AssetSummary(HcUi.IUiAssetSummaryMini _UiAssetSummaryMini)
        {
            if (_UiAssetSummaryMini != null)
            {
                Code = _UiAssetSummaryMini.Code;
                Barcode = _UiAssetSummaryMini.Barcode;
                SerialNumber = _UiAssetSummaryMini.SerialNumber;
                Description = _UiAssetSummaryMini.Description;
                ConditionCode = _UiAssetSummaryMini.ConditionCode;
                StatusCode = _UiAssetSummaryMini.StatusCode;
                LocationCode = _UiAssetSummaryMini.LocationCode;
                LocationName = _UiAssetSummaryMini.LocationName;
                PersonCode = _UiAssetSummaryMini.PersonCode;
                PersonName = _UiAssetSummaryMini.PersonName;
                CostCentreCode = _UiAssetSummaryMini.CostCentreCode;
                CostCentreName = _UiAssetSummaryMini.CostCentreName;
                RFID = _UiAssetSummaryMini.RFID;
                IsRFIDASCII = _UiAssetSummaryMini.IsRFIDASCII;

                if (DateTimeOffset.TryParse($"{_UiAssetSummaryMini.LastAuditDate} {_UiAssetSummaryMini.LastAuditTime}", out DateTimeOffset lastAuditDateTime))
                    LastAuditDate = lastAuditDateTime;
                if (DateTimeOffset.TryParse($"{_UiAssetSummaryMini.CreationDate}", out DateTimeOffset creationDate))
                    CreationDate = creationDate;
                if (DateTimeOffset.TryParse($"{_UiAssetSummaryMini.IssueDate} {_UiAssetSummaryMini.IssueTime}", out DateTimeOffset issueDateTime))
                    IssueDateTime = issueDateTime;
                if (DateTimeOffset.TryParse($"{_UiAssetSummaryMini.ReturnDate} {_UiAssetSummaryMini.ReturnTime}", out DateTimeOffset returnDateTime))
                    ReturnDateTime = returnDateTime;
            }
        }
    }
}
