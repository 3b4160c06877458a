/*
 * Represents a product with its code, measures, time and labour figures, cost and sale prices,
 * pictures and stock alert level. It is the hub that production orders, price history, stock rows,
 * customer order lines, material lists and production entries point to, and the constructor starts
 * each of those collections empty.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class Product
    {
        public Product()
        {
            this.Tbl_ProductionOrderDetail = new HashSet<ProductionOrderDetail>();
            this.Tbl_ProductPriceHistory = new HashSet<ProductPriceHistory>();
            this.Tbl_Inventory = new HashSet<ProductInventory>();
            this.Tbl_CustomerOrderDetail = new HashSet<CustomerOrderDetail>();
            this.Tbl_Products_BOM = new HashSet<Product_Materials>();
            this.Tbl_ProductionEntryHeader = new HashSet<ProductionEntryHeader>();
        }
    
        public int ID { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Measure { get; set; }
        public string Weight { get; set; }
        public Nullable<decimal> EstimatedMakingTime { get; set; }
        public Nullable<decimal> LabourChargePerHour { get; set; }
        /// <summary>
        /// Estimated and final cost prices are separate nullable fields; nothing in the class
        /// computes either from making time, labour rate or materials.
        /// </summary>
        public Nullable<decimal> EstimatedCostPrice { get; set; }
        public Nullable<decimal> FinalCostPrice { get; set; }
        public Nullable<decimal> WholeSalePrice { get; set; }
        public Nullable<decimal> RetailPrice { get; set; }
        public Nullable<decimal> ConsignmentPrice { get; set; }
        public Nullable<decimal> PriceList1 { get; set; }
        public Nullable<decimal> PriceList2 { get; set; }
        public Nullable<decimal> PriceList3 { get; set; }
        /// <summary>
        /// Full image and thumbnail are stored as byte arrays on the entity, so loading whole
        /// products pulls both unless a query projects them away.
        /// </summary>
        public byte[] Picture { get; set; }
        public Nullable<int> AlertCount { get; set; }
        public string Status { get; set; }
        public string PictureName { get; set; }
        public byte[] Thumbnail { get; set; }
    
        public virtual ICollection<ProductionOrderDetail> Tbl_ProductionOrderDetail { get; set; }
        public virtual ICollection<ProductPriceHistory> Tbl_ProductPriceHistory { get; set; }
        public virtual ICollection<ProductInventory> Tbl_Inventory { get; set; }
        public virtual ICollection<CustomerOrderDetail> Tbl_CustomerOrderDetail { get; set; }
        public virtual ICollection<Product_Materials> Tbl_Products_BOM { get; set; }
        public virtual ICollection<ProductionEntryHeader> Tbl_ProductionEntryHeader { get; set; }
    }
}
