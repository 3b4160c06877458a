/*
 * Represents a customer return into a warehouse, recorded by an employee, owning its detail lines.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class ReturnHeader
    {
        public ReturnHeader()
        {
            this.Tbl_ReturnDetail = new HashSet<ReturnDetail>();
        }
    
        public int ID { get; set; }
        public Nullable<System.DateTime> ReturnDate { get; set; }
        public int WarehouseID { get; set; }
        public int EmployeeID { get; set; }
        /// <summary>
        /// Only CustomerID has a navigation reference; WarehouseID and EmployeeID are plain
        /// integers.
        /// </summary>
        public int CustomerID { get; set; }
        public string Notes { get; set; }
    
        public virtual Customer Tbl_Customers { get; set; }
        public virtual ICollection<ReturnDetail> Tbl_ReturnDetail { get; set; }
    }
}
