/*
 * Represents one production entry made by an employee at a warehouse on a date, grouping the
 * production entry headers that record what was made.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class ProductionEntry
    {
        public ProductionEntry()
        {
            this.Tbl_ProductionEntryHeader = new HashSet<ProductionEntryHeader>();
        }
    
        public int EntryID { get; set; }
        /// <summary>
        /// A required date, unlike the header's nullable ProductionDate.
        /// </summary>
        public System.DateTime DateOfEntry { get; set; }
        public int EntryMadebyEmployee { get; set; }
        public int WarehouseID { get; set; }
    
        public virtual EmployeeTable Tbl_Employees { get; set; }
        public virtual Warehouse Tbl_Warehouse { get; set; }
        public virtual ICollection<ProductionEntryHeader> Tbl_ProductionEntryHeader { get; set; }
    }
}
