/*
 * Represents a customer record with contact details, login fields, a price list choice and two
 * type flags, plus the collections of addresses, orders, loans, returns and sales that point back
 * to it. The constructor fills every collection with an empty set, so a new customer can take
 * children before it is saved.
 */
namespace PelneTo
{
    using System;
    using System.Collections.Generic;
    
    public partial class Customer
    {
        public Customer()
        {
            this.Tbl_Address = new HashSet<Addresses>();
            this.Tbl_ProductionOrderHeader = new HashSet<ProductionOrderHeader>();
            this.Tbl_CustomerOrderHeader = new HashSet<CustomerOrderHeader>();
            this.Tbl_LoanHeader = new HashSet<LoanHeader>();
            this.Tbl_ReturnHeader = new HashSet<ReturnHeader>();
            this.Tbl_SaleHeader = new HashSet<Tbl_SaleHeader>();
        }
    
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Company { get; set; }
        public string Website { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Nullable, so a test must treat null apart from false; nothing here stops this flag and
        /// ISRetailCustomer from both being true or both being unset.
        /// </summary>
        public Nullable<bool> ISWholeSaleCustomer { get; set; }
        public Nullable<bool> ISRetailCustomer { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PriceList { get; set; }
    
        public virtual ICollection<Addresses> Tbl_Address { get; set; }
        public virtual ICollection<ProductionOrderHeader> Tbl_ProductionOrderHeader { get; set; }
        public virtual ICollection<CustomerOrderHeader> Tbl_CustomerOrderHeader { get; set; }
        public virtual ICollection<LoanHeader> Tbl_LoanHeader { get; set; }
        public virtual ICollection<ReturnHeader> Tbl_ReturnHeader { get; set; }
        public virtual ICollection<Tbl_SaleHeader> Tbl_SaleHeader { get; set; }
    }
}
