/*
 * Represents a material with cost, unit and currency, keyed by CostID, and collects the
 * Product_Materials rows and production entry detail rows that use it.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class Material
    {
        public Material()
        {
            this.Tbl_Products_BOM = new HashSet<Product_Materials>();
            this.Tbl_ProductionEntryDetails = new HashSet<ProductionEntryDetail>();
        }
    
        public int CostID { get; set; }
        public string Description { get; set; }
        public int CurrencyID { get; set; }
        public string UM { get; set; }
        public Nullable<decimal> Cost { get; set; }
        /// <summary>
        /// Nullable, so null must be handled apart from false.
        /// </summary>
        public Nullable<bool> Discontinued { get; set; }
    
        public virtual ICollection<Product_Materials> Tbl_Products_BOM { get; set; }
        public virtual ICollection<ProductionEntryDetail> Tbl_ProductionEntryDetails { get; set; }
    }
}
