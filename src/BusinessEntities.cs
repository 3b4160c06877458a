/*
 * Plain data classes for stock movements: adjustments, receiving, sales and transfers, each
 * modelled as a header row that owns a collection of detail rows, plus a warehouse that owns
 * production orders, inventory and production entries. A detail points back to its header in two
 * ways: by the integer HeaderID and by a reference to the header object. Each header's constructor
 * starts its detail collection as an empty set, so detail rows can be added at once without a null
 * check. The classes hold no logic; cost totals and keys are stored exactly as assigned.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;



    /// <summary>
    /// One line of a stock adjustment. Unlike the receiving, sale and transfer detail classes, its
    /// UnitCost and TotalCost are non-nullable decimals, so they read as 0 rather than null when
    /// unset.
    /// </summary>
    public class Tbl_AdjustmentDetail
    {
        public int ID { get; set; }
        /// <summary>
        /// Holds the ID of the owning Tbl_AdjustmentHeader. The reference on Tbl_AdjustmentHeader
        /// below points to the same header, and nothing in this class keeps the two in step.
        /// </summary>
        public int HeaderID { get; set; }
        public int ItemNo { get; set; }
        public string ItemDesc { get; set; }
        public int ItemQuantity { get; set; }
        public decimal UnitCost { get; set; }
        /// <summary>
        /// Stored as its own value rather than computed. For 3 items at 2.50, whoever fills the row
        /// must set 7.50 here, because nothing in this class multiplies ItemQuantity by UnitCost.
        /// </summary>
        public decimal TotalCost { get; set; }
        public string Code { get; set; }
        public string Why { get; set; }
    
        public virtual Tbl_AdjustmentHeader Tbl_AdjustmentHeader { get; set; }
    }

    public class Tbl_AdjustmentHeader
    {
        public Tbl_AdjustmentHeader()
        {
            // HashSet is used, and the detail class does not override Equals, so the same detail
            // instance added twice is kept once while two distinct instances with identical values
            // are both kept.
            this.Tbl_AdjustmentDetail = new HashSet<Tbl_AdjustmentDetail>();
        }

        public int ID { get; set; }
        public System.DateTime DateProcessed { get; set; }
        public int WarehouseID { get; set; }
        public int Who { get; set; }

        public virtual ICollection<Tbl_AdjustmentDetail> Tbl_AdjustmentDetail { get; set; }
    }


    public class Tbl_ReceivingDetail
    {
        public int ID { get; set; }
        public int HeaderID { get; set; }
        /// <summary>
        /// Receiving lines carry both this number and a reference to a ProductionOrderHeader, which
        /// links received goods to a production order.
        /// </summary>
        public int ProductionOrderNumber { get; set; }
        public int ItemNo { get; set; }
        public string Code { get; set; }
        public string ItemDesc { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Nullable here, so a receiving line may have no cost recorded at all. Code that sums
        /// these values must handle null.
        /// </summary>
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public string Comments { get; set; }
    
        public virtual ProductionOrderHeader Tbl_ProductionOrderHeader { get; set; }
        public virtual Tbl_ReceivingHeader Tbl_ReceivingHeader { get; set; }
    }

    public class Tbl_ReceivingHeader
    {
        public Tbl_ReceivingHeader()
        {
            this.Tbl_ReceivingDetail = new HashSet<Tbl_ReceivingDetail>();
        }
    
        public int ID { get; set; }
        public System.DateTime ReceiveDate { get; set; }
        public int WarehouseID { get; set; }
        public int EmployeeID { get; set; }
    
        public virtual ICollection<Tbl_ReceivingDetail> Tbl_ReceivingDetail { get; set; }
    }

    public class Tbl_SaleDetail
    {
        public int ID { get; set; }
        public int HeaderID { get; set; }
        public string Code { get; set; }
        public string ItemDesc { get; set; }
        public int ItemQuantity { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public int ItemNo { get; set; }
    
        public virtual Tbl_SaleHeader Tbl_SaleHeader { get; set; }
    }

    public class Tbl_SaleHeader
    {
        public Tbl_SaleHeader()
        {
            this.Tbl_SaleDetail = new HashSet<Tbl_SaleDetail>();
        }
    
        public int ID { get; set; }
        public System.DateTime SaleDate { get; set; }
        public int WarehouseID { get; set; }
        public int EmployeeID { get; set; }
        public int CustomerID { get; set; }
        public string ChequeNumber { get; set; }
        /// <summary>
        /// ReceivedDate and the payment type and status IDs are nullable. The sales search joins
        /// their lookup tables with LEFT JOIN, so a sale with none of them set is still listed.
        /// </summary>
        public Nullable<System.DateTime> ReceivedDate { get; set; }
        public string Notes { get; set; }
        public Nullable<int> PaymentTypeID { get; set; }
        public Nullable<int> PaymentStatusID { get; set; }

        /// <summary>
        /// A single customer object despite the plural name. CustomerID above holds its key.
        /// </summary>
        public virtual Customer Tbl_Customers { get; set; }
        public virtual ICollection<Tbl_SaleDetail> Tbl_SaleDetail { get; set; }
    }

    public class Tbl_TransferDetail
    {
        public int ID { get; set; }
        public int HeaderID { get; set; }
        public int ItemNo { get; set; }
        public string ItemDesc { get; set; }
        public int ItemQuantity { get; set; }
        public Nullable<decimal> UnitCost { get; set; }
        public Nullable<decimal> TotalCost { get; set; }
        public string Code { get; set; }
    
        public virtual Tbl_TransferHeader Tbl_TransferHeader { get; set; }
    }

    public class Tbl_TransferHeader
    {
        public Tbl_TransferHeader()
        {
            this.Tbl_TransferDetail = new HashSet<Tbl_TransferDetail>();
        }
    
        public int ID { get; set; }
        public System.DateTime DateProcessed { get; set; }
        /// <summary>
        /// Both ends of a transfer are plain warehouse IDs with no navigation reference, so loading
        /// a Warehouse object for either end takes a separate lookup.
        /// </summary>
        public int Warehouse_To { get; set; }
        public int Warehouse_From { get; set; }
        public int Who { get; set; }
        public string Comments { get; set; }
    
        public virtual ICollection<Tbl_TransferDetail> Tbl_TransferDetail { get; set; }
    }

    public class Warehouse
    {
        /// <summary>
        /// Starts all three collections empty, so a new warehouse can have orders, inventory or
        /// production entries added before anything else is loaded.
        /// </summary>
        public Warehouse() 
        {
            this.Tbl_ProductionOrderHeader = new System.Collections.Generic.HashSet<ProductionOrderHeader>();
            this.Tbl_Inventory = new System.Collections.Generic.HashSet<ProductInventory>();
            this.Tbl_ProductionEntries = new System.Collections.Generic.HashSet<ProductionEntry>();
        }
    
        public int ID { get; set; }
        public string Location { get; set; }
        public bool IsHQ { get; set; }
        public bool IsProductionFacility { get; set; }
    
        public virtual ICollection<ProductionOrderHeader> Tbl_ProductionOrderHeader { get; set; }
        public virtual ICollection<ProductInventory> Tbl_Inventory { get; set; }
        public virtual ICollection<ProductionEntry> Tbl_ProductionEntries { get; set; }
    }
    
}
