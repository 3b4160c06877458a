namespace PelneTo
{
    using System;
    
    public partial class CustomerOrderDetail
    {
        public int CustomerOrderDetailID { get; set; }
        public int HeaderID { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Measure { get; set; }
        public string Notes { get; set; }
        public Nullable<int> QuantityOrdered { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
        /// <summary>
        /// Stored next to UnitPrice and QuantityOrdered, not derived from them, so code that
        /// changes either must keep this in step.
        /// </summary>
        public Nullable<decimal> TotalPrice { get; set; }
        public string ProductionOrderStatus { get; set; }
    
        public virtual CustomerOrderHeader Tbl_CustomerOrderHeader { get; set; }
        /// <summary>
        /// The product of the line, linked through ItemNo as its foreign key in the model.
        /// </summary>
        public virtual Product Tbl_Products { get; set; }
    }
}
