/*
 * Holds one persisted row of the maintenance work order list, built from a UiWorkOrderSummaryMini
 * whose date and time strings are parsed into offsets. The explicit ISummaryListItem and ISortable
 * members turn those values, and the linked status, priority and location objects, into the text,
 * colours and sort keys the list reads. A date that failed to parse stays at its default and is
 * shown as empty.
 */
using System;
using System.Drawing;

using Realms;

using GalmeVio.UI.Mobile;

using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// A row of the maintenance work order summary list
	/// </summary>
	[Preserve(AllMembers = true)]
	public class WorkOrderSummary : RealmObject, IWorkOrderSummary, ISortable
	{
		[PrimaryKey]
		[Preserve]
		public string Code { get; set; }
		[Preserve]
		public string Description { get; set; }
		[Preserve]
		public string AssetBarcode { get; set; }
		/// <summary>
		/// Barcode is just another name for AssetBarcode, and RFID is always empty.
		/// </summary>
		public string Barcode { get { return AssetBarcode; } }
		[Ignored]
		public string RFID { get { return string.Empty; } }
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
		public DateTimeOffset ServiceDateTime { get; set; }
		[Preserve]
		public DateTimeOffset RaisedDateTime { get; set; }
		[Preserve]
		public Locations Location { get; set; }
		[Preserve]
		public Priorities Priority { get; set; }
		[Preserve]
		public WorkOrderStatuses WorkOrderStatuses { get; set; }

		/// <summary>
		/// Year 1 means the default DateTimeOffset, left in place when DateRaised did not parse, so
		/// nothing is shown. Otherwise the date is shown in local time as day, short month and
		/// four-digit year.
		/// </summary>
		public string DateRaisedDisplay => RaisedDateTime.Year == 1 ? string.Empty : RaisedDateTime.ToLocalTime().ToString("d MMM yyyy");

		string ISummaryListItem.StatusDisplay => WorkOrderStatuses?.DisplayName;
		/// <summary>
		/// A null status passes null on to ParseGarveviaColour.
		/// </summary>
		Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(WorkOrderStatuses?.DisplayColour);
		string ISummaryListItem.ConditionDisplay => null;
		Color ISummaryListItem.ConditionColour => default(Color);
		/// <summary>
		/// The linked location's description is used first, then the stored LocationName.
		/// </summary>
		string ISummaryListItem.LocationDisplay => Location?.Description ?? LocationName;
		string ISummaryListItem.PriorityDisplay => Priority?.DisplayName;
		string ISummaryListItem.CostCentreDisplay => null;
		string ISummaryListItem.DateTimeDisplay
		{
			get
			{
				// hh with tt gives a 12-hour clock with an AM or PM marker.
				return ServiceDateTime.Year == 1 ? string.Empty : ServiceDateTime.ToLocalTime().ToString("d MMM yyyy hh:mm tt");
			}
		}

		string ISortable.SerialNumber => null;
		DateTimeOffset? ISortable.Date => ServiceDateTime;
		DateTimeOffset? ISortable.IssueDateTime => null;
		DateTimeOffset? ISortable.ReturnDateTime => null;
		DateTimeOffset? ISortable.CreationDate => RaisedDateTime;

		[Preserve]
		public WorkOrderSummary() { }

		public WorkOrderSummary(UiWorkOrderSummaryMini _UiWorkOrderSummaryMini)
		{
			Code = _UiWorkOrderSummaryMini.Code;
			Description = _UiWorkOrderSummaryMini.Description;
			StatusCode = _UiWorkOrderSummaryMini.StatusCode;
			PriorityCode = _UiWorkOrderSummaryMini.PriorityCode;
			LocationCode = _UiWorkOrderSummaryMini.LocationCode;
			LocationName = _UiWorkOrderSummaryMini.LocationName;
			AssetBarcode = _UiWorkOrderSummaryMini.AssetBarcode;

			DateTimeOffset serviceDate;
			// The date and time strings are joined with a space and parsed with the current
			// culture. If the parse fails, ServiceDateTime keeps its default, which the list shows
			// as empty.
			if (DateTimeOffset.TryParse($"{_UiWorkOrderSummaryMini.ServiceDate} {_UiWorkOrderSummaryMini.ServiceTime}", out serviceDate))
			{
				ServiceDateTime = serviceDate;
			}

			DateTimeOffset raisedDate;
			if (DateTimeOffset.TryParse(_UiWorkOrderSummaryMini.DateRaised, out raisedDate))
			{
				RaisedDateTime = raisedDate;
			}
		}
	}
}
