/*
 * Holds one postal address of a customer, with its type and location fields, tied to the customer
 * through CustomerID and the Tbl_Customers reference.
 */
namespace PelneTo
{
    public partial class Addresses
    {
        public int AddressID { get; set; }
        public int CustomerID { get; set; }
        public string AddressType { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public string Country { get; set; }
    
        public virtual Customer Tbl_Customers { get; set; }
    }
}
