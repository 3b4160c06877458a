/*
 * Builds a production order one product line at a time and then saves it to the database in one
 * transaction. The pending lines live in a DataTable held in Session["DataTable"]. Page_Load
 * creates that table on the first request and reloads it on each postback. The add and delete
 * handlers change it and write it back, and BindGrid shows the session copy in DetailsGrid. A
 * product must first be looked up by code, which stores its ID in HiddenProductID; the submit
 * handler then reads the lines back from the grid cells, not from the DataTable.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.Configuration;
using Elmah;
using System.Data.Entity;

namespace PelneTo.Screens
{
    public partial class AddEditProductionOrder : System.Web.UI.Page
    {
        /// <summary>
        /// Working copy of the pending order lines for the current request; between requests it
        /// survives only through Session["DataTable"], which is shared by every page open in the
        /// same user session.
        /// </summary>
        DataTable orderdetailtable;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user the request ends here; passing true to Redirect stops the
            // rest of the page from running.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx",true);
            }
            if (!Page.IsPostBack)
            {
                // Marks that no order has been submitted yet from this page;
                // btnMakeProductionOrder_Click refuses to run again once this holds "1".
                HiddenOrdersPlaced.Value = "0";
                LoadWarehouse();
                MakeDataTable();
            }
            else
            {
                // On postback the table is restored from session. If the session no longer holds
                // it, the field is null and btnAdd_Click adds nothing.
                orderdetailtable = (DataTable)Session["DataTable"];
            }
            // On the first request this stores the fresh empty table, so every later postback
            // finds one under this key.
            Session["DataTable"] = orderdetailtable;
        }

        private void LoadWarehouse()
        {
            dd_Warehouse.Items.Clear();
            SqlConnection myConnection = new SqlConnection();
            // The connection string is read from appSettings, not from the connectionStrings
            // section.
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            try
            {
                DataTable orderDS = new DataTable();
                SqlDataAdapter mySqlAdapter = new SqlDataAdapter("SELECT * FROM Tbl_Warehouse", myConnection);
                // Fill opens the closed connection itself and closes it again when done, so the
                // finally block only matters if it is left open.
                mySqlAdapter.Fill(orderDS);
                dd_Warehouse.DataSource = orderDS;
                dd_Warehouse.DataTextField = "Location";
                dd_Warehouse.DataValueField = "ID";
                dd_Warehouse.DataBind();
                // The placeholder is inserted after DataBind so that it survives the binding. Its
                // value "0" is what btnMakeProductionOrder_Click treats as no warehouse chosen.
                dd_Warehouse.Items.Insert(0, new ListItem("Select Warehouse", "0"));
                dd_Warehouse.SelectedIndex = 0;
            }
            catch (SqlException ex)
            {
                // Both catch blocks do the same three things: write to the trace, raise the error
                // to ELMAH and show a browser alert, so the page still renders with an empty list.
                Trace.Write("Error", "**SQLException  in  LoadWarehouse()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Populate Warehouses');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadWarehouse()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Populate Warehouses');", true);
            }
            finally
            {
                if (myConnection.State != System.Data.ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }
        /// <summary>
        /// Binds the grid to the session copy rather than the field, so callers must store their
        /// changes in Session["DataTable"] before calling this, as the add and delete handlers do.
        /// </summary>
        private void BindGrid()
        {
            orderdetailtable = (DataTable)Session["DataTable"];
            DetailsGrid.DataSource = orderdetailtable;
            DetailsGrid.DataBind();
        }

        protected void toOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductionOrder.aspx");
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            if (txtProductCode.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Product Code and Click Look Up');", true);
                return;
            }
            if (tb_ProductQuantity.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Product Quantity');", true);
                return;
            }
            try
            {
                string product_code = txtProductCode.Text;
                // A non-numeric quantity throws FormatException here, which the first catch below
                // turns into an alert.
                int quantity = int.Parse(tb_ProductQuantity.Text);
                bool found = false;
                int productid = 0;
                // HiddenProductID is "-1" until a successful look-up fills it, and it is reset
                // after each add or new look-up, so -1 means the product has not been looked up.
                productid = int.Parse(HiddenProductID.Value);
                if (productid == -1)
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product ID not available');", true);
                    return;
                }
                using (Entities1 context = new Entities1())
                {
                    // Matching on both code and ID ensures the code in the text box still belongs
                    // to the product that was looked up. For example, a code edited after the
                    // look-up no longer matches the stored ID and is rejected.
                    var currentproduct = from p in context.Products
                                         where p.Code == product_code
                                         && p.ID == productid
                                         select p;
                    // SingleOrDefault returns null when nothing matches and throws when more than
                    // one row matches; that exception falls to the general catch below.
                    Product prod = currentproduct.SingleOrDefault();
                    if (prod == null)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product not valid');", true);
                        return;
                    }
                }
                if (orderdetailtable != null)
                {
                    if (orderdetailtable.Rows.Count > 0)
                    {
                        for (int i = 0; i < orderdetailtable.Rows.Count; i++)
                        {
                            // Column 0 is ProductID, stored as text because MakeDataTable gives
                            // its columns no type, so it is parsed before comparing. Only one line
                            // per product is allowed.
                            if (productid == int.Parse(orderdetailtable.Rows[i].ItemArray[0].ToString()))
                            {
                                found = true;
                                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product added already, Delete existing entry and add again');", true);
                                return;
                            }
                        }
                    }
                    if (found == false)
                    {
                        // Guards against IDs other than -1 that are zero or negative, which the
                        // earlier check does not catch.
                        if (productid > 0)
                        {
                            // Values must follow the column order set in MakeDataTable: ID, code,
                            // description, measure, notes, quantity.
                            orderdetailtable.Rows.Add(productid, product_code, tb_ProductDescription.Text, txtMeasure.Text, txtNotes.Text, quantity);
                            txtProductCode.Text = "";
                            tb_ProductDescription.Text = "";
                            txtMeasure.Text = "";
                            tb_ProductQuantity.Text = "";
                            txtNotes.Text = "";
                            // Clearing the ID forces a new look-up before the next add.
                            HiddenProductID.Value = "-1";
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Cant Add as Product Id is not obtained');", true);
                        }
                    }
                    Session["DataTable"] = orderdetailtable;
                    BindGrid();
                }
            }
            catch (System.FormatException ex)
            {
                Trace.Write("Error", "**Format Exception  in  Add To Order()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Cant Add To Production Order');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  Add To Order()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Cant Add to Production Order');", true);
            }
        }

        /// <summary>
        /// Creates the empty line table. The column order here fixes the position used by Rows.Add
        /// and ItemArray[0] in btnAdd_Click, and the grid cells read at submit time.
        /// </summary>
        private void MakeDataTable()
        {
            orderdetailtable = new DataTable();
            // Columns added by name only are typed as string, so numeric values are parsed back
            // wherever they are compared or saved.
            orderdetailtable.Columns.Add("ProductID");
            orderdetailtable.Columns.Add("Code");
            orderdetailtable.Columns.Add("Description");
            orderdetailtable.Columns.Add("Measure");
            orderdetailtable.Columns.Add("Notes");
            orderdetailtable.Columns.Add("QuantityOrdered");
        }
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            Button deletebutton = (Button)sender;
            // The button sits inside a grid row, so its naming container is that GridViewRow.
            GridViewRow gvr = (GridViewRow)deletebutton.NamingContainer;
            try
            {
                // RowIndex is used directly as the table position, so the grid rows must appear in
                // the same order as the table rows.
                orderdetailtable.Rows.RemoveAt(gvr.RowIndex);
                Session["DataTable"] = orderdetailtable;
                BindGrid();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnDelete_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Unable to Delete.');", true);
            }
        }

        protected void DetailsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Gives each cell a tooltip equal to the header text of the column at the same
                // index. It runs for every row type, including the header row.
                e.Row.Cells[i].ToolTip = DetailsGrid.Columns[i].HeaderText;
            }
        }

        protected void btnLookUp_Click(object sender, EventArgs e)
        {
            // Clearing the ID and fields first means a failed or refused look-up leaves
            // HiddenProductID at -1, so btnAdd_Click will not add a stale product.
            HiddenProductID.Value = "-1";
            tb_ProductDescription.Text = "";
            txtMeasure.Text = "";
            tb_ProductQuantity.Text = "";
            txtNotes.Text = "";
            LoadProductDetail();
        }

        private void LoadProductDetail()
        {
           
            if (txtProductCode.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Product Code');", true);
                return;
            }
            string product_code = txtProductCode.Text;
            try
            {
                using (Entities1 context = new Entities1())
                {
                    var currentproduct = from p in context.Products
                                         where p.Code == product_code
                                         select p;
                    Product prod = currentproduct.SingleOrDefault();
                    // A discontinued product returns before its ID is stored, so it cannot be
                    // added.
                    if (prod != null && prod.Status == "Discontinued")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product Discontinued');", true);
                        return;
                    }
                    if (prod != null)
                    {
                        HiddenProductID.Value = prod.ID.ToString();
                        tb_ProductDescription.Text = prod.Description;
                        txtMeasure.Text = prod.Measure;
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Product does not exist');", true);
                    }

                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadProductDetail()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Populate Product Detail');", true);
            }
        }

        protected void btnMakeProductionOrder_Click(object sender, EventArgs e)
        {
            int warehouse = 0;
            // After one successful submit the hidden field holds "1", which blocks a second order
            // being created from the same page.
            if (HiddenOrdersPlaced.Value == "1")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Products Ordered for Production already');", true);
                return;
            }
            if (dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            // The placeholder "0" was rejected above, so this is the ID of a warehouse taken from
            // Tbl_Warehouse.
            warehouse = int.Parse(dd_Warehouse.SelectedValue);
            // With no grid rows the handler does nothing and shows no message.
            if (DetailsGrid.Rows.Count > 0)
            {
                using (var context = new Entities1())
                {
                    // The header and all detail rows go into one database transaction, so a
                    // failure part way leaves none of them saved.
                    using (DbContextTransaction tnx = context.Database.BeginTransaction())
                    {
                        try
                        {
                            ProductionOrderHeader prdOrderHeader = new ProductionOrderHeader();
                            prdOrderHeader.OrderState = "Pending";
                            prdOrderHeader.OrderDate = DateTime.Now;
                            prdOrderHeader.ReleaseDate = null;
                            prdOrderHeader.ClosedDate = null;
                            // The employee comes from session values set at login. A missing
                            // CurrentEmployee throws here and ends in the general catch with a
                            // rollback.
                            prdOrderHeader.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                            prdOrderHeader.EmployeeName = Session["CurrentEmployee"].ToString();
                            prdOrderHeader.CustomerID = null;
                            if (warehouse > 0)
                            {
                                prdOrderHeader.WarehouseID = warehouse;
                            }
                            context.ProductionOrderHeaders.Add(prdOrderHeader);
                            
                            // Lines are taken from the rendered grid cells, not from the
                            // DataTable, so each value is text and is parsed or copied as shown.
                            for (int i = 0; i < DetailsGrid.Rows.Count; i++)
                            {
                                int productid = 0;
                                int order_qty = 0;
                                // Cell 0 is not read. Cells 1 to 6 line up with ProductID, Code,
                                // Description, Measure, Notes and QuantityOrdered. A GridView
                                // renders an empty value as "&nbsp;", so that text counts as empty
                                // as well.
                                if ((DetailsGrid.Rows[i].Cells[1].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[1].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[1].Text != ""))
                                {
                                    productid = int.Parse(DetailsGrid.Rows[i].Cells[1].Text);
                                }
                                // Cell 6 holds the quantity. A blank cell leaves order_qty at 0,
                                // and a non-numeric one throws FormatException.
                                if ((DetailsGrid.Rows[i].Cells[6].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[6].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[6].Text != ""))
                                {
                                     order_qty = int.Parse(DetailsGrid.Rows[i].Cells[6].Text);
                                }
                                ProductionOrderDetail prdOrderDetail = new ProductionOrderDetail();
                                prdOrderDetail.HeaderID = prdOrderHeader.ID;
                                prdOrderDetail.CustomerOrderID = null;
                                prdOrderDetail.ItemNo = productid;
                                if ((DetailsGrid.Rows[i].Cells[2].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[2].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[2].Text != ""))
                                {
                                    prdOrderDetail.Code = DetailsGrid.Rows[i].Cells[2].Text;
                                }
                                if ((DetailsGrid.Rows[i].Cells[3].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[3].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[3].Text != ""))
                                {
                                    prdOrderDetail.Description = DetailsGrid.Rows[i].Cells[3].Text;
                                }
                                if ((DetailsGrid.Rows[i].Cells[4].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[4].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[4].Text != ""))
                                {
                                    prdOrderDetail.Measure = DetailsGrid.Rows[i].Cells[4].Text;
                                }
                                if ((DetailsGrid.Rows[i].Cells[5].Text != string.Empty) && (DetailsGrid.Rows[i].Cells[5].Text != "&nbsp;") && (DetailsGrid.Rows[i].Cells[5].Text != ""))
                                {
                                    prdOrderDetail.Notes = DetailsGrid.Rows[i].Cells[5].Text;
                                }
                                prdOrderDetail.QuantityOrdered = order_qty;
                                context.ProductionOrderDetails.Add(prdOrderDetail);
                            }
                            // SaveChanges returns the number of entries written. If it is 0, the
                            // transaction is never committed and is rolled back when the using
                            // block disposes it.
                            int rslt = context.SaveChanges();
                            if (rslt > 0)
                            {
                                tnx.Commit();
                                // The header ID is read after SaveChanges so the label shows the
                                // value the save produced.
                                LblCreatedPONumber.Text = "Production Order Number: " + prdOrderHeader.ID;
                                HiddenOrdersPlaced.Value = "1";
                                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Products Ordered for Production');", true);
                            }
                        }
                        catch (System.FormatException ex)
                        {
                            // Rolls back the header and any detail rows before reporting the bad
                            // number.
                            tnx.Rollback();
                            Trace.Write("Error", "**FormatException  in  btnMakeProductionOrder_Click()**", ex);
                            ErrorSignal.FromCurrentContext().Raise(ex);
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Input was not in correct format');", true);
                        }
                        catch (Exception ex)
                        {
                            tnx.Rollback();
                            Trace.Write("Error", "**Exception  in  btnMakeProductionOrder_Click()**", ex);
                            ErrorSignal.FromCurrentContext().Raise(ex);
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Make Production Order');", true);
                        }
                    }
                }
            }
        }
    }
}
