/*
 * Represents a production order with its state, order, release and close dates, employee, optional
 * customer and warehouse, collecting its detail lines and receiving lines.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class ProductionOrderHeader
    {
        public ProductionOrderHeader()
        {
            this.Tbl_ReceivingDetail = new HashSet<Tbl_ReceivingDetail>();
            this.Tbl_ProductionOrderDetail = new HashSet<ProductionOrderDetail>();
            this.Tbl_ProductionOrderDetail1 = new HashSet<ProductionOrderDetail>();
        }
    
        public int ID { get; set; }
        /// <summary>
        /// Stored as free text; nothing here limits which states are allowed or ties them to the
        /// three dates.
        /// </summary>
        public string OrderState { get; set; }
        public Nullable<System.DateTime> OrderDate { get; set; }
        public Nullable<System.DateTime> ReleaseDate { get; set; }
        public Nullable<System.DateTime> ClosedDate { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// Nullable, so an order may have no customer.
        /// </summary>
        public Nullable<int> CustomerID { get; set; }
        public int WarehouseID { get; set; }
    
        public virtual Customer Tbl_Customers { get; set; }
        public virtual Warehouse Tbl_Warehouse { get; set; }
        public virtual ICollection<Tbl_ReceivingDetail> Tbl_ReceivingDetail { get; set; }
        public virtual ICollection<ProductionOrderDetail> Tbl_ProductionOrderDetail { get; set; }
        /// <summary>
        /// Second detail collection for the second association from ProductionOrderDetail; the
        /// constructor starts both empty.
        /// </summary>
        public virtual ICollection<ProductionOrderDetail> Tbl_ProductionOrderDetail1 { get; set; }
    }
}
