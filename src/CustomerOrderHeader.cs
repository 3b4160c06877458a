/*
 * Represents a customer order header with its date and customer, owning the order's detail lines
 * and any production order lines that refer to it.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class CustomerOrderHeader
    {
        public CustomerOrderHeader()
        {
            this.Tbl_CustomerOrderDetail = new HashSet<CustomerOrderDetail>();
            this.Tbl_ProductionOrderDetail = new HashSet<ProductionOrderDetail>();
        }
    
        public int CustomerOrderHeaderID { get; set; }
        /// <summary>
        /// Nullable, so an order may be stored without a date.
        /// </summary>
        public Nullable<System.DateTime> OrderDate { get; set; }
        public int CustomerID { get; set; }
    
        public virtual Customer Tbl_Customers { get; set; }
        public virtual ICollection<CustomerOrderDetail> Tbl_CustomerOrderDetail { get; set; }
        public virtual ICollection<ProductionOrderDetail> Tbl_ProductionOrderDetail { get; set; }
    }
}
