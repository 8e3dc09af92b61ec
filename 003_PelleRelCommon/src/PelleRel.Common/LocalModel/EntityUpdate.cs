/*
 * Keeps one pending entity change as a Realm object and converts it to and from the wire-level
 * UiEntityUpdate. The constructor parses the incoming strings into enums and a DateTimeOffset and
 * flattens Items into the JSON PayLoad. ToServerEntityUpdate reverses this, reading the payload
 * back into a string dictionary. Enum-typed values are persisted through private int fields that
 * the public properties cast to and from.
 */
using Newtonsoft.Json;
using Realms;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using GalmeVio;

namespace PelleRel.Common.LocalModel
{
    public class EntityUpdate : RealmObject, Interfaces.IEntityUpdate
    {
        [Indexed]
        public string EntityCode { get; set; }

        /// <summary>
        /// Because PhoneCode is the primary key, two updates with the same PhoneCode refer to the
        /// same Realm row.
        /// </summary>
        [PrimaryKey]
        public string PhoneCode { get; set; }

        public string User { get; set; }

        public string PayLoad { get; set; }

        public string LastError { get; set; }

        public string ProcessedDateTime { get; set; }

        public DateTimeOffset ActualDateTime { get; set; }

        public string ActionCode { get; set; }

        /// <summary>
        /// The column is stored under the name "Entity" as a plain int, so the enum is kept as its
        /// numeric value.
        /// </summary>
        [MapTo("Entity")]
        private int _Entity { get; set; }

        [MapTo("PellerelAction")]
        private int _PellerelAction { get; set; }

        [MapTo("RequestStatus")]
        private int _RequestStatus { get; set; }
        public RequestStatusEnum RequestStatus { get { return (RequestStatusEnum)_RequestStatus; } set { _RequestStatus = (int)value; } }

        public Entities Entity
        {
            get { return (Entities)_Entity; }
            set { _Entity = (int)value; }
        }
        public PelleRelAction PellerelAction
        {
            get { return (PelleRelAction)_PellerelAction; }
            set { _PellerelAction = (int)value; }
        }

        public string ServerJobCode { get; set; }

        public EntityUpdate()
        {
        }

        public EntityUpdate(UiEntityUpdate _UiEntityUpdate)
        {
            this.EntityCode = _UiEntityUpdate.EntityCode;
            this.PhoneCode = _UiEntityUpdate.PhoneCode;
            this.User = _UiEntityUpdate.User;
            if (!string.IsNullOrEmpty(_UiEntityUpdate.EntityType))
            {
                // This parse is case-sensitive and throws on an unknown name. A null or empty
                // EntityType leaves Entity at 0.
                this.Entity = (Entities)Enum.Parse(typeof(Entities), _UiEntityUpdate.EntityType);
            }
            if (!string.IsNullOrEmpty(_UiEntityUpdate.PellerelAction))
            {
                // An exact-case match is tried first, then a case-insensitive parse, which still
                // throws if no member matches.
                this.PellerelAction = Enum.TryParse(_UiEntityUpdate.PellerelAction, out PelleRelAction action) ? action : (PelleRelAction)Enum.Parse(typeof(PelleRelAction), _UiEntityUpdate.PellerelAction.ToLower(), true);
            }
            if (!string.IsNullOrEmpty(_UiEntityUpdate.ActualDateTime))
            {
                // A missing value leaves ActualDateTime at its default.
                this.ActualDateTime = DateTimeOffset.Parse(_UiEntityUpdate.ActualDateTime);
            }
            // A null Items serializes to "null", which deserializes back to null.
            this.PayLoad = JsonConvert.SerializeObject(_UiEntityUpdate.Items);
            this.ActionCode = _UiEntityUpdate.ActionCode;
            this.ServerJobCode = _UiEntityUpdate.Code;
        }

        public UiEntityUpdate ToServerEntityUpdate()
        {
            // User is taken from ApplicationState.UserID rather than the stored User. The date
            // format drops the offset and uses 24-hour time.
            return new UiEntityUpdate
            {
                EntityType = this.Entity.ToString(),
                EntityCode = this.EntityCode,
                PhoneCode = this.PhoneCode,
                ActionCode = this.ActionCode,
                User = ApplicationState.UserID,
                ActualDateTime = this.ActualDateTime.ToString("yyyy'-'MM'-'dd HH:mm:ss"),
                Items = JsonConvert.DeserializeObject<Dictionary<string, string>>(this.PayLoad),
                PellerelAction = this.PellerelAction.ToString(),
                Code = this.ServerJobCode
            };
        }
    }
}
