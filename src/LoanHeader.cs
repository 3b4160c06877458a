/*
 * Represents a loan of items to a customer from a warehouse by an employee, owning the loan's
 * detail lines.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class LoanHeader
    {
        public LoanHeader()
        {
            this.Tbl_LoanDetail = new HashSet<LoanDetail>();
        }
    
        public int ID { get; set; }
        public Nullable<System.DateTime> LoanDate { get; set; }
        /// <summary>
        /// Only the customer has a reference; warehouse and employee are kept as plain IDs.
        /// </summary>
        public int WarehouseID { get; set; }
        public int EmployeeID { get; set; }
        public int CustomerID { get; set; }
        public string Notes { get; set; }
    
        public virtual Customer Tbl_Customers { get; set; }
        public virtual ICollection<LoanDetail> Tbl_LoanDetail { get; set; }
    }
}
