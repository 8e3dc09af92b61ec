using GalmeVio.Domain;
using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// History and Audit trail area.
    /// </summary>
    public class History : IHistory, ICodeEntity
    {
        /// <summary>
        /// (S_LogCode)
        /// </summary>
        [DataMapping("S_LogCode")]
        public string Code { get; set; }

        /// <summary>
        /// (S_Area)
        /// </summary>
        [DataMapping("S_Area")]
        public string Area { get; set; }

        /// <summary>
        /// (S_UserId)
        /// </summary>
        [DataMapping("S_UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// (D_ActualDate)
        /// </summary>
        [DataMapping("D_ActualDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? ActualDate { get; set; }

        /// <summary>
        /// (S_Comment)
        /// </summary>
        [DataMapping("S_Comment")]
        public string AuditComment { get; set; }

        /// <summary>
        /// (T_ActualTime)
        /// </summary>
        [DataMapping("T_ActualTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? ActualTime { get; set; }

        /// <summary>
        /// (S_Type)
        /// </summary>
        [DataMapping("S_Type")]
        public string AuditType { get; set; }

        /// <summary>
        /// (S_FieldChanged)
        /// </summary>
        [DataMapping("S_FieldChanged")]
        public string FieldChanged { get; set; }

        /// <summary>
        /// (S_LongFrom)
        /// </summary>
        [DataMapping("S_LongFrom")]
        public string LongFieldFrom { get; set; }

        /// <summary>
        /// (S_LongTo)
        /// </summary>
        [DataMapping("S_LongTo")]
        public string LongFieldTo { get; set; }

        /// <summary>
        /// (S_AssetCode)
        /// </summary>
        [DataMapping("S_AssetCode")]
        public string AssetCode { get; set; }

        /// <summary>
        /// (S_AssetDescription)
        /// </summary>
        [DataMapping("S_AssetDescription")]
        public string AssetDescription { get; set; }

        /// <summary>
        /// Not a database field.
        /// </summary>
        public string CombinedAuditComment { get; set; }

        /// <summary>
        /// (S_EntityCode)
        /// </summary>
        [DataMapping("S_EntityCode")]
        public string EntityCode { get; set; }

        /// <summary>
        /// Approving manager login name.
        /// </summary>
        public string Approver { get; set; }
    }
}
