/*
 * Holds one returned item line, with code, description, quantity and item number, attached to its
 * return through HeaderID.
 */
namespace PelneTo
{
    public partial class ReturnDetail
    {
        public int ID { get; set; }
        public int HeaderID { get; set; }
        public string Code { get; set; }
        public string ItemDesc { get; set; }
        public int ItemQuantity { get; set; }
        public int ItemNo { get; set; }
    
        public virtual ReturnHeader Tbl_ReturnHeader { get; set; }
    }
}
