/*
 * Records a dated snapshot of one product's prices, keyed to the product by ItemNo and also
 * carrying its code.
 */
namespace PelneTo
{
    using System;
    
    public partial class ProductPriceHistory
    {
        public int ID { get; set; }
        /// <summary>
        /// Not nullable, unlike the price fields, so every snapshot has a date.
        /// </summary>
        public System.DateTime Date { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public Nullable<decimal> WholesalePrice { get; set; }
        public Nullable<decimal> RetailPrice { get; set; }
        public Nullable<decimal> ConsignmentPrice { get; set; }
        public Nullable<decimal> PriceI { get; set; }
        public Nullable<decimal> PriceII { get; set; }
        public Nullable<decimal> PriceIII { get; set; }
    
        public virtual Product Tbl_Products { get; set; }
    }
}
