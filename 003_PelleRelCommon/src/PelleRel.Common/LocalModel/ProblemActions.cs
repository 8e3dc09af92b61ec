/*
 * Stores one action recorded against a help desk problem, keyed by Code and tied to the problem by
 * EntityCode. It is filled from two sources. From a server UiActionsMini, UpdateProblemAction
 * copies every field and turns unparsable costs into 0. From a UiEntityUpdate item dictionary,
 * UpdateEntity overwrites only the fields whose key is present and whose value is non-empty or
 * parses. Both constructors set the identity fields first and then delegate to their update
 * method, so refreshes follow the same rules.
 */
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;
using System;
using System.Collections.Generic;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// An action taken on a help desk problem
    /// </summary>
    public class ProblemActions : RealmObject,IActions,IUpdatable
    {
        [PrimaryKey, Preserve]
        public string Code { get; set; }
        [Preserve]
        public string EntityCode { get; set; }
        [Preserve]
        public string Description { get; set; }
        [Preserve]
        public string StandardActionCode { get; set; }
        [Preserve]
        public string MoreText { get; set; }
        [Preserve]
        public DateTimeOffset ActionDateTime { get; set; }
        [Preserve]
        public string EngineerCode { get; set; }
        /// <summary>
        /// The cost and time fields start at zero, so an action that never receives values reads as
        /// 0.
        /// </summary>
        [Preserve]
        public double AdditionalPartsCost { get; set; } = 0.00;
        [Preserve]
        public double PartsCost { get; set; } = 0.00;
        [Preserve]
        public double LabourCost { get; set; } = 0.00;
        [Preserve]
        public int TimeSpentHours { get; set; } = 0;
        [Preserve]
        public int TimeSpentMinutes { get; set; } = 0;

        [Preserve]
        public ProblemActions()
        {

        }

        public ProblemActions(UiActionsMini _UiActionsMini)
        {
            EntityCode = _UiActionsMini.EntityCode;
            Code = _UiActionsMini.Code;
            UpdateProblemAction(_UiActionsMini);
        }

        public void UpdateProblemAction(UiActionsMini _UiActionsMini)
        {
            Description = _UiActionsMini.Description;
            StandardActionCode = _UiActionsMini.StandardActionCode;
            MoreText = _UiActionsMini.MoreText;
            // The date and time are joined with a space and parsed only if either part is
            // non-empty; when both are empty, ActionDateTime keeps its value. Parse throws a
            // FormatException when the joined text is not a date, while a date with an empty time
            // still parses, as midnight.
            if (!string.IsNullOrEmpty(_UiActionsMini.ActionDate) || !string.IsNullOrEmpty(_UiActionsMini.ActionTime))
            {
                string ActionDateTime = _UiActionsMini.ActionDate + " " + _UiActionsMini.ActionTime;
                this.ActionDateTime = DateTimeOffset.Parse(ActionDateTime);
            }
            EngineerCode = _UiActionsMini.EngineerCode;
            double AdditionalPartsCost;
            // TryParse yields 0 on failure, so a null or non-numeric cost overwrites any earlier
            // value with 0.
            double.TryParse(_UiActionsMini.AdditionalPartsCost, out AdditionalPartsCost);
            this.AdditionalPartsCost = AdditionalPartsCost;

            double PartsCost;
            double.TryParse(_UiActionsMini.PartsCost, out PartsCost);
            this.PartsCost = PartsCost;

            double LabourCost;
            double.TryParse(_UiActionsMini.LabourCost, out LabourCost);
            this.LabourCost = LabourCost;
            TimeSpentHours = _UiActionsMini.TimeSpentHours;
            TimeSpentMinutes = _UiActionsMini.TimeSpentMinutes;
        }

        public ProblemActions(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            // On this path the action's Code comes from PhoneCode.
            Code = _UiEntityUpdate.PhoneCode;
            EntityCode = _UiEntityUpdate.EntityCode;

            UpdateEntity(_UiEntityUpdate, _Realm);
        }

        public void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            string Description;
            // TryGetValue leaves Description null when the key is missing, and a null or empty
            // value keeps the current description.
            _UiEntityUpdate.Items.TryGetValue("Description", out Description);
            if (!string.IsNullOrEmpty(Description))
            {
                this.Description = Description;
            }

            string ActionDate;
            _UiEntityUpdate.Items.TryGetValue("ActionDate", out ActionDate);
            string ActionTime;
            _UiEntityUpdate.Items.TryGetValue("ActionTime", out ActionTime);

            DateTimeOffset ActionDT;
            // With both keys missing the text is a single space, so TryParse fails and leaves the
            // default value, whose year equals MinValue's year; that check is what skips the
            // assignment.
            DateTimeOffset.TryParse(ActionDate + " " + ActionTime, out ActionDT);
            if (ActionDT.Year != DateTimeOffset.MinValue.Year)
            {
                this.ActionDateTime = ActionDT;
            }

            string EngineerCode;
            _UiEntityUpdate.Items.TryGetValue("EngineerCode", out EngineerCode);
            if (!string.IsNullOrEmpty(EngineerCode))
            {
                this.EngineerCode = EngineerCode;
            }

            string AdditionalPartsCost;
            _UiEntityUpdate.Items.TryGetValue("AdditionalPartsCost", out AdditionalPartsCost);
            double AdditionalPartsCostD;
            // Currency style accepts a currency symbol, thousands separators and parentheses in
            // the current culture, because the provider is null; a missing or unparsable value
            // keeps the stored cost.
            if (double.TryParse(AdditionalPartsCost, System.Globalization.NumberStyles.Currency, null, out AdditionalPartsCostD))
                this.AdditionalPartsCost = AdditionalPartsCostD;

            string PartsCost;
            _UiEntityUpdate.Items.TryGetValue("PartsCost", out PartsCost);
            double PartsCostD;
            if (double.TryParse(PartsCost, System.Globalization.NumberStyles.Currency, null, out PartsCostD))
                this.PartsCost = PartsCostD;

            string LabourCost;
            _UiEntityUpdate.Items.TryGetValue("LabourCost", out LabourCost);
            double LabourCostD;
            if (double.TryParse(LabourCost, System.Globalization.NumberStyles.Currency, null, out LabourCostD))
                this.LabourCost = LabourCostD;

            string TimeSpentHours;
            _UiEntityUpdate.Items.TryGetValue("TimeSpentHours", out TimeSpentHours);
            if (!string.IsNullOrEmpty(TimeSpentHours))
            {
                this.TimeSpentHours = Convert.ToInt32(Math.Floor(Convert.ToDouble(TimeSpentHours)));
            }

            string TimeSpentMinutes;
            _UiEntityUpdate.Items.TryGetValue("TimeSpentMinutes", out TimeSpentMinutes);
            if (!string.IsNullOrEmpty(TimeSpentMinutes))
            {
                this.TimeSpentMinutes = Convert.ToInt32(Math.Floor(Convert.ToDouble(TimeSpentMinutes)));
            }

            string StandardActionCode;
            _UiEntityUpdate.Items.TryGetValue("StandardActionCode", out StandardActionCode);
            // As with the other text fields, an empty value cannot clear the standard action code.
            if (!string.IsNullOrEmpty(StandardActionCode))
            {
                this.StandardActionCode = StandardActionCode;
            }

            string MoreText;
            _UiEntityUpdate.Items.TryGetValue("MoreText", out MoreText);
            if (!string.IsNullOrEmpty(MoreText))
            {
                this.MoreText = MoreText;
            }
        }
    }
}
