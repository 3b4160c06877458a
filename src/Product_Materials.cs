/*
 * Links a product to a material with a quantity, unit and costs, forming one row of the product's
 * material list through ProductID and CostID.
 */
namespace PelneTo
{
    using System;
    
    public partial class Product_Materials
    {
        public int ProductBOMID { get; set; }
        public int ProductID { get; set; }
        public int CostID { get; set; }
        public Nullable<decimal> Quantity { get; set; }
        public string UM { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public string Description { get; set; }
    
        public virtual Material Tbl_CostLists { get; set; }
        public virtual Product Tbl_Products { get; set; }
    }
}
