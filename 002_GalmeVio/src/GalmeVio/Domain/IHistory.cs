/*
 * Declares an audit history record on ICodeEntity: area, user, audit type and comments, the
 * changed field with its long from and to values, the related asset and entity, and an approver.
 */
using System;

namespace GalmeVio.Domain
{
    public interface IHistory : ICodeEntity
    {
        string Area { get; set; }
        string UserId { get; set; }
        DateTime? ActualDate { get; set; }
        string AuditComment { get; set; }
        DateTime? ActualTime { get; set; }
        string AuditType { get; set; }
        string FieldChanged { get; set; }
        string LongFieldFrom { get; set; }
        string LongFieldTo { get; set; }
        string AssetCode { get; set; }
        string AssetDescription { get; set; }
        string CombinedAuditComment { get; set; }
        string EntityCode { get;set;}
        string Approver { get; set; }
    }
}
