/*
 * Holds one line of a loan, with item code, description, quantity and costs, attached to its loan
 * through HeaderID.
 */
namespace PelneTo
{
    using System;
    
    public partial class LoanDetail
    {
        public int ID { get; set; }
        public int HeaderID { get; set; }
        public string Code { get; set; }
        public string ItemDesc { get; set; }
        public int ItemQuantity { get; set; }
        /// <summary>
        /// Both costs are nullable, and nothing here derives TotalCost from quantity times
        /// UnitCost.
        /// </summary>
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public int ItemNo { get; set; }
        public string Status { get; set; }
    
        public virtual LoanHeader Tbl_LoanHeader { get; set; }
    }
}
