/*
 * Groups presentation fields into a named set with a visibility flag and a SetType tag, which is
 * meant to hold one of the c_SetType constants. Name and Visible are fixed at construction;
 * SetType and DateTimeChanged can be changed afterwards.
 */
using System;
using System.Collections.Generic;
using MobileBase;

using BRARENEX.MobileBase.Model;

using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Preferences;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class PresentationSet
    {
        /// <summary>
        /// Compare SetType values against these constants as exact strings.
        /// </summary>
        public const string c_SetTypeDetails = "setTypeDetails";
        public const string c_SetTypeNotes = "setTypeNotes";
        public const string c_SetTypeAttachments = "setTypeAttachments";
        public const string c_SetTypePresets = "setTypePresets";
        public const string c_SetTypeActions = "setTypeActions";
        public const string c_SetTypeAudit = "setTypeAudit";
        public const string c_SetTypeAdjustment = "setTypeAdjustment";
        public const string c_SetTypeSummary = "setTypeSummary";
        public const string c_SetTypeJobItems = "setTypeJobItems";
        public const string c_SetTypeJobAction = "setTypeJobAction";
        public const string c_SetTypeJobPart = "setTypeJobPart";
        public const string c_SetTypeJobAdditionalCost = "setTypeJobAdditionalCost";
        public const string c_SetTypeJobNote = "setTypeJobNote";
        public const string c_SetTypeJobAttachment = "setTypeJobAttachment";

        public string SetType { get; set; }
        public string Name { get; }
        public bool Visible { get; }
        public DateTime DateTimeChanged { get; set; }

        public List<FoundationPresentationField> PresentationFields { get; }

        public PresentationSet(string _Name, bool _Visible) :
            this(_Name, _Visible, new List<FoundationPresentationField>())
        {
        }
        public PresentationSet(string _Name, bool _Visible, List<FoundationPresentationField> _Fields)
        {
            // SetType starts empty rather than null, so callers can compare it without a null
            // check.
            SetType = string.Empty;
            Name = _Name;
            Visible = _Visible;
            // The timestamp is local time at construction. Nothing in this class updates it later.
            DateTimeChanged = System.DateTime.Now;
            // The caller's list is kept by reference, so changes made to it elsewhere show up in
            // this set, and the reverse.
            this.PresentationFields = _Fields;
        }
    }
}
