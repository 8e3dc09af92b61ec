using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class TaskPartTool : ITaskPartTool
    {
        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets Quantity.
        /// </summary>
        [DataMapping("F_Quantity")]
        public double? Quantity { get; set; }


        /// <summary>
        /// Gets or sets ParentId.
        /// </summary>
        [DataMapping("S_ParentId")]
        public string ParentId { get; set; }


        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        [DataMapping("S_Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets SourceType.
        /// </summary>
        [DataMapping("C_SourceType")]
        public string SourceType { get; set; }

        /// <summary>
        /// Gets or sets ItemCode.
        /// </summary>
        [DataMapping("S_ItemCode")]
        public string ItemCode { get; set; }


        /// <summary>
        /// Gets or sets UnitCost.
        /// </summary>
        [DataMapping("M_UnitCost")]
        public decimal? UnitCost { get; set; }
    }
}
