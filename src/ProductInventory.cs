/*
 * Holds one product's stock counters at a warehouse: received, transferred in and out, sold,
 * adjusted, in transit and reserved, plus the on-hand figure.
 */
namespace PelneTo
{
    using System;
    
    public partial class ProductInventory
    {
        public int ID { get; set; }
        /// <summary>
        /// Nullable, so a stock row may exist with no warehouse attached.
        /// </summary>
        public Nullable<int> WarehouseID { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public Nullable<int> QtyReceive { get; set; }
        public Nullable<int> QtyTransferIn { get; set; }
        public Nullable<int> QtyTransferOut { get; set; }
        public Nullable<int> QtySale { get; set; }
        public Nullable<int> QtyAdjust { get; set; }
        public Nullable<int> QtyInTransit { get; set; }
        /// <summary>
        /// Computed by the database from the movement counters; the model reads it back after each save.
        /// </summary>
        public Nullable<int> PhysicalAmount { get; set; }
        /// <summary>
        /// Every counter is nullable, so sums over them have to treat null as zero or skip it.
        /// </summary>
        public Nullable<int> QtyReservedForSale { get; set; }
    
        public virtual Warehouse Tbl_Warehouse { get; set; }
        public virtual Product Tbl_Products { get; set; }
    }
}
