/*
 * Defines the Entity Framework context that exposes one DbSet per entity in the model, through
 * which queries and saves for customers, products, stock movements and production pass. The model
 * comes from mapping metadata named in the connection string rather than from code, which is why
 * model building is blocked.
 */
namespace PelneTo
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class Entities1 : DbContext
    {
        /// <summary>
        /// Looks up the connection string named Entities1 in the application configuration; Entity
        /// Framework throws if that entry is missing, and the entry must carry the model metadata.
        /// </summary>
        public Entities1()
            : base("name=Entities1")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Code First model building reaches this line only when the context is opened without
            // that metadata, so the exception reports a misconfigured connection instead of
            // building a guessed model.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Virtual, which lets a derived context or a mocking library override each set.
        /// </summary>
        public virtual DbSet<Addresses> Addresses { get; set; }
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<EmployeeTable> EmployeeTables { get; set; }
        public virtual DbSet<ProductionOrderHeader> ProductionOrderHeaders { get; set; }
        public virtual DbSet<ProductPriceHistory> ProductPriceHistories { get; set; }
        public virtual DbSet<Tbl_AdjustmentDetail> Tbl_AdjustmentDetail { get; set; }
        public virtual DbSet<Tbl_AdjustmentHeader> Tbl_AdjustmentHeader { get; set; }
        public virtual DbSet<ProductionEntryDetail> ProductionEntryDetails { get; set; }
        public virtual DbSet<Product_Materials> Product_Materials { get; set; }
        public virtual DbSet<Tbl_ReceivingDetail> Tbl_ReceivingDetail { get; set; }
        public virtual DbSet<Tbl_ReceivingHeader> Tbl_ReceivingHeader { get; set; }
        public virtual DbSet<Tbl_TransferDetail> Tbl_TransferDetail { get; set; }
        public virtual DbSet<Tbl_TransferHeader> Tbl_TransferHeader { get; set; }
        public virtual DbSet<Warehouse> Warehouses { get; set; }
        public virtual DbSet<Material> Materials { get; set; }
        public virtual DbSet<CustomerOrderHeader> CustomerOrderHeaders { get; set; }
        public virtual DbSet<CustomerOrderDetail> CustomerOrderDetails { get; set; }
        public virtual DbSet<ProductInventory> ProductInventories { get; set; }
        public virtual DbSet<Tbl_SaleDetail> Tbl_SaleDetail { get; set; }
        public virtual DbSet<ProductionOrderDetail> ProductionOrderDetails { get; set; }
        public virtual DbSet<ProductionEntry> ProductionEntries { get; set; }
        public virtual DbSet<Product> Products { get; set; }
        public virtual DbSet<LoanHeader> LoanHeaders { get; set; }
        public virtual DbSet<ReturnHeader> ReturnHeaders { get; set; }
        public virtual DbSet<LoanDetail> LoanDetails { get; set; }
        public virtual DbSet<ReturnDetail> ReturnDetails { get; set; }
        public virtual DbSet<ProductionEntryHeader> ProductionEntryHeaders { get; set; }
        public virtual DbSet<Tbl_SaleHeader> Tbl_SaleHeader { get; set; }
    }
}
