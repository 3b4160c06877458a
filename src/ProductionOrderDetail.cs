/*
 * Holds one product line of a production order, with quantity and an optional customer order
 * reference.
 */
namespace PelneTo
{
    using System;
    
    public partial class ProductionOrderDetail
    {
        public int DetailID { get; set; }
        public int HeaderID { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Measure { get; set; }
        public string Notes { get; set; }
        public Nullable<int> QuantityOrdered { get; set; }
        public Nullable<int> CustomerOrderID { get; set; }
    
        public virtual CustomerOrderHeader Tbl_CustomerOrderHeader { get; set; }
        /// <summary>
        /// Two separate references point at ProductionOrderHeader, matching the header's two detail
        /// collections, and setting one does not set the other.
        /// </summary>
        public virtual ProductionOrderHeader Tbl_ProductionOrderHeader { get; set; }
        public virtual ProductionOrderHeader Tbl_ProductionOrderHeader1 { get; set; }
        public virtual Product Tbl_Products { get; set; }
    }
}
