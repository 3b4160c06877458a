/*
 * Records one material used under a production entry header, with standard and actual quantities
 * and costs, tied to its header and to the material.
 */
namespace PelneTo
{
    using System;
    
    public partial class ProductionEntryDetail
    {
        public int ProductionEntryDetailId { get; set; }
        public int ProductionEntryHeaderId { get; set; }
        public int MaterialId { get; set; }
        /// <summary>
        /// Standard and actual quantities sit side by side; nothing here computes their difference
        /// or the total cost.
        /// </summary>
        public Nullable<decimal> StandardQuantity { get; set; }
        public Nullable<decimal> ActualQuantity { get; set; }
        public string UM { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public string Description { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
    
        public virtual Material Tbl_CostLists { get; set; }
        public virtual ProductionEntryHeader Tbl_ProductionEntryHeader { get; set; }
    }
}
