/*
 * Receives the goods of one production order into a warehouse. The user picks an order, and the
 * Add button copies its lines, priced at each product's wholesale price, into a DataTable kept in
 * Session and shown in DetailsGrid. The Receive button then reads the lines back from the grid's
 * cells. It saves one receiving header and one detail per line in a single transaction, and moves
 * each line's quantity from in transit to received in the matching inventory row. A Session flag,
 * set after a successful commit, blocks a second receive until another order is picked or the page
 * is opened anew.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using Elmah;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Diagnostics;

namespace PelneTo.Screens
{
    public partial class ReceiveUsingPONumber : System.Web.UI.Page {
        /// <summary>
        /// The line table and the received flag are kept in the user's Session, so they persist
        /// between postbacks without being shared by every user of the page.
        /// </summary>
        DataTable table { get { return (DataTable)Session["ReceiveTable"]; } set { Session["ReceiveTable"] = value; } }
        int productionordernumber;
        /// <summary>
        /// Reads as false when the Session entry is missing, so a new session behaves as if nothing
        /// has been received yet.
        /// </summary>
        bool receiveditems { get { return Session["ReceivedItems"] != null && (bool)Session["ReceivedItems"]; } set { Session["ReceivedItems"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user the browser is sent to Login.aspx; passing true ends the
            // response, so none of the code below runs.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            // Only the first request resets the flag and replaces any Session table left by an
            // earlier visit, so postbacks keep the lines already loaded.
            if (!Page.IsPostBack)
            {
                receiveditems = false;
                MakeDataTable();
                DetailsGrid.DataSource = table;
                DetailsGrid.DataBind();
            }
        }
        /// <summary>
        /// Builds the empty seven-column table. The trailing numbers are cell positions, and
        /// btnReceiveItems_Click reads the grid by these same positions, so the column order here
        /// has to stay in step with that method.
        /// </summary>
        private void MakeDataTable()
        {
            table = new DataTable();
            table.Columns.Add("ProductionOrderNumber");//0
            table.Columns.Add("ItemNo");//1
            table.Columns.Add("Code");//2
            table.Columns.Add("Description");//3
            table.Columns.Add("Quantity");//4
            table.Columns.Add("UnitCost");//5
            table.Columns.Add("TotalCost");//6
        }

        protected void toReceiving_Click(object sender, EventArgs e)
        {

            Response.Redirect("ProductReceiving.aspx");
        }
        /// <summary>
        /// Refills the grid with the selected order's lines. The table is cleared before the order
        /// ID is parsed, so a non-integer selection lands in the catch with the table empty and the
        /// grid not rebound.
        /// </summary>
        protected void btn_AddItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists the chosen order's lines, at the product's wholesale price, in the column
                // order of MakeDataTable.
                table.Rows.Clear();
                using (SqlConnection con = new SqlConnection(WebConfigurationManager.AppSettings["myConnectionString"]))
                {
                    // The LEFT JOIN keeps order lines whose ItemNo matches no product; their
                    // WholeSalePrice comes back NULL and is priced at 0 below.
                    SqlCommand cmd = new SqlCommand("SELECT D.HeaderID, D.ItemNo, D.Code, D.Description, D.QuantityOrdered, P.WholeSalePrice FROM Tbl_ProductionOrderDetail D LEFT JOIN Tbl_Products P ON D.ItemNo = P.ID WHERE D.HeaderID=@HeaderID", con);
                    cmd.Parameters.AddWithValue("@HeaderID", int.Parse(DDProductionOrderNumber.SelectedValue));
                    con.Open();
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // NULL values become 0, and the total is quantity times unit cost: 4
                        // ordered at 2.50 gives a TotalCost of 10.00.
                        int quantity = reader["QuantityOrdered"] == DBNull.Value ? 0 : Convert.ToInt32(reader["QuantityOrdered"]);
                        decimal unitcost = reader["WholeSalePrice"] == DBNull.Value ? 0.0m : Convert.ToDecimal(reader["WholeSalePrice"]);
                        table.Rows.Add(reader["HeaderID"], reader["ItemNo"], reader["Code"], reader["Description"], quantity, unitcost, quantity * unitcost);
                    }
                }
                DetailsGrid.DataSource = table;
                DetailsGrid.DataBind();
            }
            catch (Exception ex)
            {
                // Failures are written to the trace and raised to Elmah, and the user sees only a
                // generic alert.
                Trace.Write("Error", "**Exception  in  btn_AddItem_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error adding items');", true);
            }
        }
       
        protected void DetailsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {

        }
        /// <summary>
        /// The checks run in this order, and the first that fails shows its alert and stops:
        /// already received, no warehouse (value "0"), no receive date, no lines in the grid.
        /// </summary>
        protected void btnReceiveItems_Click(object sender, EventArgs e)
        {
            if (receiveditems)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Items received already');", true);
                return;
            }
            if(dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse to receive items');", true);
                return;
            }
            if (txtReceiveDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Receive Date');", true);
                return;
            }
            if (DetailsGrid.Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Add Items to Receive');", true);
                return;
            }

            // The warehouse and order IDs are parsed once here and used for every line below.
            int warehouseid = int.Parse(dd_Warehouse.SelectedValue);
            int pon = int.Parse(DDProductionOrderNumber.SelectedValue);

            using (Entities1 context = new Entities1())
            {
                // One transaction covers the header, every detail line and every inventory change,
                // so the receipt is either saved whole or not at all.
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        int headerid = 0;
                        Tbl_ReceivingHeader rH = new Tbl_ReceivingHeader();
                        // Text that is not a date throws here and is handled by the catch, which
                        // rolls the transaction back.
                        rH.ReceiveDate = Convert.ToDateTime(txtReceiveDate.Text);
                        rH.WarehouseID = warehouseid;
                        // The employee is the logged-in user whose ID Page_Load requires in
                        // Session.
                        rH.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                        context.Tbl_ReceivingHeader.Add(rH);
                        // The header is saved first so the database-generated ID can be read back
                        // from rH and stamped on each detail line as HeaderID.
                        context.SaveChanges();
                        headerid = rH.ID;
                        // Lines are taken from the rendered grid rows, not from the Session table,
                        // with each cell falling back to 0 or an empty string when blank.
                        for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                        {
                            int _productionordernumber = 0;
                            int itemno = 0;
                            string _code = "";
                            string _itemdesc = "";
                            int _quantity = 0;
                            decimal _unitcost = 0.0m;
                            decimal _totalcost = 0.0m;

                            // A blank GridView cell renders as "&nbsp;", so these checks leave the
                            // default 0 or "" instead of parsing it.
                            if (DetailsGrid.Rows[i].Cells[0].Text != string.Empty && DetailsGrid.Rows[i].Cells[0].Text != "" && DetailsGrid.Rows[i].Cells[0].Text != "&nbsp;") {
                                _productionordernumber = int.Parse(DetailsGrid.Rows[i].Cells[0].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[1].Text != string.Empty && DetailsGrid.Rows[i].Cells[1].Text != "" && DetailsGrid.Rows[i].Cells[1].Text != "&nbsp;") {
                                itemno = int.Parse(DetailsGrid.Rows[i].Cells[1].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[2].Text != string.Empty && DetailsGrid.Rows[i].Cells[2].Text != "" && DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;") {
                                _code = DetailsGrid.Rows[i].Cells[2].Text;
                            }
                            if (DetailsGrid.Rows[i].Cells[3].Text != string.Empty && DetailsGrid.Rows[i].Cells[3].Text != "" && DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;") {
                                _itemdesc = DetailsGrid.Rows[i].Cells[3].Text;
                            }
                            if (DetailsGrid.Rows[i].Cells[4].Text != string.Empty && DetailsGrid.Rows[i].Cells[4].Text != "" && DetailsGrid.Rows[i].Cells[4].Text != "&nbsp;") {
                                _quantity = int.Parse(DetailsGrid.Rows[i].Cells[4].Text);
                            }
                           
                            if (DetailsGrid.Rows[i].Cells[5].Text != string.Empty && DetailsGrid.Rows[i].Cells[5].Text != "" && DetailsGrid.Rows[i].Cells[5].Text != "&nbsp;") {
                                _unitcost = decimal.Parse(DetailsGrid.Rows[i].Cells[5].Text);
                            }
                            if (DetailsGrid.Rows[i].Cells[6].Text != string.Empty && DetailsGrid.Rows[i].Cells[6].Text != "" && DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;") {
                                _totalcost = decimal.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                            }
                            Tbl_ReceivingDetail rD = new Tbl_ReceivingDetail();
                            rD.ProductionOrderNumber = _productionordernumber;
                            rD.HeaderID = headerid;
                            rD.ItemNo = itemno;
                            rD.Code = _code;
                            rD.ItemDesc = _itemdesc;
                            rD.Quantity = _quantity;
                            rD.UnitCost = _unitcost;
                            rD.TotalCost = _totalcost;
                            context.Tbl_ReceivingDetail.Add(rD);

                            // SingleOrDefault throws when more than one inventory row matches the
                            // item and warehouse, which rolls the receipt back through the catch.
                            // When none matches, the detail line is still saved and no stock
                            // moves.
                            ProductInventory pI = context.ProductInventories.SingleOrDefault(item => item.ItemNo == itemno && item.WarehouseID == warehouseid);
                            //verificar que pI no sea null
                            if (pI != null)
                            {
                                //verificar que resultados de la resta de igual o mayor a cero
                                if (pI.QtyInTransit - _quantity >= 0)
                                {
                                    // Stock moves only when in transit covers the quantity: in
                                    // transit 5, received 8 refuses the whole receipt below.
                                    pI.QtyReceive = pI.QtyReceive + _quantity;
                                    pI.QtyInTransit = pI.QtyInTransit - _quantity;
                                }
                                else
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Quantity to receive is more than Quantity in Transit, Cant Receive Items');", true);
                                    // Leaving the using blocks disposes the transaction without
                                    // Commit, so the header and the earlier lines are not saved.
                                    return;
                                }
                            }
                        }//End  FOR
                        // This second save writes the detail lines and inventory changes; Commit
                        // then makes them durable together with the header.
                        context.SaveChanges();
                        trans.Commit();
                        // The flag is set only after a successful commit, so a failed or refused
                        // receipt can be tried again.
                        receiveditems = true;
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Items entered as Received');", true);
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes the header saved earlier in the transaction as well as
                        // the pending lines and inventory changes.
                        trans.Rollback();
                        Trace.Write("Error", "**Exception  in  btnReceiveItems_Click()**", ex);
                        ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Receiving Items');", true);
                    }
                }
            }
        }
        /// <summary>
        /// Picking another order empties the lines and clears the received flag, so Receive is
        /// refused by the empty-grid check until Add loads the new order's lines.
        /// </summary>
        protected void DDProductionOrderNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                productionordernumber = int.Parse(DDProductionOrderNumber.SelectedValue);
                receiveditems = false;
                table.Rows.Clear();
                // Binding to an empty string gives the grid no rows to show.
                DetailsGrid.DataSource = "";
                DetailsGrid.DataBind();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DDProductionOrderNumber_SelectedIndexChanged()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error selecting PO Number');", true);
            }
        }        
    }
}
