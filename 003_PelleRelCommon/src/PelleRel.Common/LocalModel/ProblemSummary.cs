/*
 * Stores a problem summary as a Realm row and exposes it to list views through ISummaryListItem
 * and to sorting through ISortable. The constructor copies the codes and names from a UI mini
 * summary and parses its separate date and time strings into RequiredDateTime and RaisedDateTime.
 * The display and sort properties are computed from the stored fields and the linked Location,
 * Priority and ProblemStatuses objects, so they return null or fallbacks when those links are
 * empty.
 */
using System;
using System.Drawing;

using Realms;

using GalmeVio.UI.Mobile;
using GalmeVio.Domain;

using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	[Preserve(AllMembers = true)]
	internal class ProblemSummary : RealmObject, IProblemSummary, ISortable
	{
		[PrimaryKey]
		[Preserve]
		public string Code { get; set; }
		[Preserve]
		public string Description { get; set; }
		[Preserve]
		public string AssetBarcode { get; set; }
		/// <summary>
		/// Read-only alias of AssetBarcode, so barcode lookups see the stored asset barcode.
		/// </summary>
		public string Barcode { get { return AssetBarcode; } }
		[Ignored]
		public string RFID { get { return string.Empty; } }
		[Ignored]
		public bool IsRFIDASCII { get { return false; } }
		[Preserve]
		public string StatusCode { get; set; }
		[Preserve]
		public string PriorityCode { get; set; }
		[Preserve]
		public string LocationCode { get; set; }
		[Preserve]
		public string LocationName { get; set; }
		[Preserve]
		public string MoreText { get; set; }
		[Preserve]
		public DateTimeOffset RequiredDateTime { get; set; }
		[Preserve]
		public DateTimeOffset RaisedDateTime { get; set; }
		[Preserve]
		public Locations Location { get; set; }
		[Preserve]
		public Priorities Priority { get; set; }
		[Preserve]
		public ProblemStatuses ProblemStatuses { get; set; }

		/// <summary>
		/// With no linked status, the status text is null.
		/// </summary>
		string ISummaryListItem.StatusDisplay => ProblemStatuses?.DisplayName;
		Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(ProblemStatuses?.DisplayColour);
		string ISummaryListItem.ConditionDisplay => null;
		Color ISummaryListItem.ConditionColour => default(Color);
		/// <summary>
		/// Uses the linked location's description, falling back to the stored LocationName when
		/// there is no link or its Description is null.
		/// </summary>
		string ISummaryListItem.LocationDisplay => Location?.Description ?? LocationName;
		string ISummaryListItem.PriorityDisplay => Priority?.DisplayName;
		string ISummaryListItem.CostCentreDisplay => null;
		string ISummaryListItem.DateTimeDisplay
		{
			get
			{
				// Year 1 is the default DateTimeOffset, left when no required date was parsed, so
				// it shows as empty text.
				return RequiredDateTime.Year == 1 ? string.Empty : RequiredDateTime.ToLocalTime().ToString("d MMM yyyy hh:mm tt");
			}
		}
		
		string ISortable.SerialNumber => null;
		/// <summary>
		/// An unparsed required date stays at year 1 rather than null.
		/// </summary>
		DateTimeOffset? ISortable.Date => RequiredDateTime;
		DateTimeOffset? ISortable.IssueDateTime => null;
		DateTimeOffset? ISortable.ReturnDateTime => null;
		DateTimeOffset? ISortable.CreationDate => RaisedDateTime;

		[Preserve]
		public ProblemSummary() { }

		/// <summary>
		/// Only scalar fields are filled here; the Location, Priority and ProblemStatuses links
		/// stay null.
		/// </summary>
		public ProblemSummary(IUiProblemSummaryMini _UiProblemSummaryMini)
		{
			Code = _UiProblemSummaryMini.Code;
			Description = _UiProblemSummaryMini.Description;
			StatusCode = _UiProblemSummaryMini.StatusCode;
			PriorityCode = _UiProblemSummaryMini.PriorityCode;
			LocationCode = _UiProblemSummaryMini.LocationCode;
			LocationName = _UiProblemSummaryMini.LocationName;
			AssetBarcode = _UiProblemSummaryMini.AssetBarcode;

			DateTimeOffset requiredDate;
			// Date and time are joined with a space and parsed under the current culture; if
			// parsing fails, RequiredDateTime keeps its default.
			if (DateTimeOffset.TryParse($"{_UiProblemSummaryMini.RequiredDate} {_UiProblemSummaryMini.TimeRequired}", out requiredDate))
			{
				RequiredDateTime = requiredDate;
			}

			DateTimeOffset raisedDate;
			if (DateTimeOffset.TryParse($"{ _UiProblemSummaryMini.DateRaised} { _UiProblemSummaryMini.TimeRaised}", out raisedDate))
			{
				RaisedDateTime = raisedDate;
			}
		}
	}
}
