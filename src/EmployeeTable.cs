/*
 * Represents an employee with name, login fields, hourly salary and an admin flag, and collects
 * the production entries that name this employee.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class EmployeeTable
    {
        public EmployeeTable()
        {
            this.Tbl_ProductionEntries = new HashSet<ProductionEntry>();
        }
    
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public Nullable<decimal> SalaryPerHour { get; set; }
        /// <summary>
        /// Nullable, so code checking admin rights must treat null as its own case.
        /// </summary>
        public Nullable<bool> IsAdmin { get; set; }
    
        public virtual ICollection<ProductionEntry> Tbl_ProductionEntries { get; set; }
    }
}
