/*
 * Defines the readable and writable fields an ITaskPartTool exposes beyond ICodeEntity, with
 * Quantity and UnitCost allowed to hold no value.
 */
using System;
using GalmeVio;
using GalmeVio.Domain;

namespace GalmeVio.Domain
{
    public interface ITaskPartTool : ICodeEntity
    {
        string Description { get; set; }
        double? Quantity { get; set; }
        string ParentId { get; set; }
        string Type { get; set; }
        string SourceType { get; set; }
        string ItemCode { get; set; }
        decimal? UnitCost { get; set; }
    }
}
