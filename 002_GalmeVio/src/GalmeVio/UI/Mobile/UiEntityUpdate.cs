/*
 * Update record for an entity change, holding who made it, the action, dates, status, error text
 * and a key/value map of items alongside a JSON string. Both constructors leave Items as a
 * non-null dictionary and ItemsJson as "{}" unless given something else, and DataMapping
 * attributes label most properties with field names.
 */
using GalmeVio.Domain;
using GalmeVio.Model;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalmeVio.UI.Mobile
{
    public class UiEntityUpdate : IEntityUpdate, ICodeEntity
    {
        public UiEntityUpdate()
        {
            ItemsJson = "{}";

            Items = new Dictionary<string, string>();

        }

        /// <summary>
        /// Defaults are set first so that a null toCopy.Items or an empty itemsJson still leaves
        /// usable values; ActualDate, ActualTime, ProcessedDate, ProcessedTime and StatusCode are
        /// not copied.
        /// </summary>
        public UiEntityUpdate(IEntityUpdate toCopy, string itemsJson)
        {
            ItemsJson = "{}";

            Items = new Dictionary<string, string>();

            Code = toCopy.Code;
            EntityType = toCopy.EntityType;
            ActionCode = toCopy.ActionCode;
            PhoneCode = toCopy.PhoneCode;
            EntityCode = toCopy.EntityCode;
            PellerelAction = toCopy.PellerelAction;
            User = toCopy.User;
            LastError = toCopy.LastError;
            ActualDateTime = toCopy.ActualDateTime;
            ProcessedDateTime = toCopy.ProcessedDateTime;
            JobStatusCode = toCopy.JobStatusCode;

            if (toCopy.Items != null)
            {
                // Assigns the same dictionary, not a copy, so later changes made through either
                // object show in both.
                Items = toCopy.Items;
            }

            // Example: an itemsJson of null or "" keeps "{}"; nothing ties ItemsJson to the
            // contents of Items.
            if (!String.IsNullOrEmpty(itemsJson))
            {
                ItemsJson = itemsJson;
            }
        }

        #region Members of ICodeEntity

        [DataMapping("S_Code", true)]
        public string Code { get; set; }

        #endregion

        #region Members of IResponseBase

        [DataMapping("S_EntityType")]
        public string EntityType { get; set; }

        [DataMapping("S_PhoneCode")]
        public string PhoneCode { get; set; }

        [DataMapping("S_EntityCode")]
        public string EntityCode { get; set; }

        [DataMapping("S_ActionType")]
        public string PellerelAction { get; set; }

        [DataMapping("S_UserId")]
        public string User { get; set; }

        [DataMapping("D_ActualDate")]
        public string ActualDate { get; set; }

        [DataMapping("T_ActualTime")]
        public string ActualTime { get; set; }


        [DataMapping("D_ProcessDate")]
        public string ProcessedDate { get; set; }

        [DataMapping("T_ProcessTime")]
        public string ProcessedTime { get; set; }

        [DataMapping("S_LastError")]
        public string LastError { get; set; }

        [DataMapping("C_Status")]
        public string StatusCode { get; set; }

        #endregion

        #region Members of IUiEntityUpdate

        public string ActionCode { get; set; }

        public string ActualDateTime { get; set; }

        public string ProcessedDateTime { get; set; }

        [DataMapping("C_Status")]
        public string JobStatusCode { get; set; }

        /// <summary>
        /// If the class is serialized with XmlSerializer, this dictionary is left out and only
        /// ItemsJson carries item data.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> Items { get; set; }

        public string ItemsJson { get; set; }

        #endregion
    }
}
