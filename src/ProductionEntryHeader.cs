/*
 * Records one product made within a production entry: who made it, when, how many, the time taken,
 * and labour, material and total costs, with its material lines as details. It links to the
 * product and to the parent entry through EntryID.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class ProductionEntryHeader
    {
        public ProductionEntryHeader()
        {
            this.Tbl_ProductionEntryDetails = new HashSet<ProductionEntryDetail>();
        }
    
        public int ProductionEntryID { get; set; }
        public Nullable<int> EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public Nullable<System.DateTime> ProductionDate { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public Nullable<int> Quantity { get; set; }
        public Nullable<decimal> ActualTimeTaken { get; set; }
        /// <summary>
        /// Held on the entry itself, apart from the employee's own SalaryPerHour, so the two values
        /// can differ.
        /// </summary>
        public Nullable<decimal> SalaryPerHour { get; set; }
        public Nullable<decimal> LabourCost { get; set; }
        public Nullable<decimal> MaterialCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        /// <summary>
        /// Stored, not derived; nothing here keeps it equal to TotalCost divided by Quantity.
        /// </summary>
        public Nullable<decimal> CostPerItem { get; set; }
        public string Measure { get; set; }
        public string Weight { get; set; }
        public string Notes { get; set; }
        public int EntryID { get; set; }
    
        public virtual Product Tbl_Products { get; set; }
        public virtual ProductionEntry Tbl_ProductionEntries { get; set; }
        public virtual ICollection<ProductionEntryDetail> Tbl_ProductionEntryDetails { get; set; }
    }
}
