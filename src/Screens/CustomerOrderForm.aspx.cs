/*
 * Lets a customer build an order and submit it. The pending order lives in Session["OrderTable"]
 * as a DataTable of eight string columns: product ID, code, description, measure, notes, quantity,
 * unit price and total price. A first request with an ID in the query string fills the entry
 * fields for that product, priced from the list named in Session["PriceList"]. btnAddToOrder_Click
 * merges the entry into the table, BindGrid shows it with a footer total, and
 * OrderGrid_RowDeleting removes a line. btnPlaceOrder_Click reads the grid rows into a header and
 * details inside one transaction, then clears the order and sends a notification email.
 */
using System;
using System.Linq;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Net;

namespace PelneTo.Screens
{
    public partial class CustomerOrderForm : System.Web.UI.Page
    {
        /// <summary>
        /// Page objects are created per request, so this starts at zero each time; only
        /// btnAddToOrder_Click uses it.
        /// </summary>
        decimal totalprice = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument Redirect ends the response, so nothing below runs without a
            // CurrentCustomer.
            if (Session["CurrentCustomer"] == null)
            {
                // User is not logged in, redirect to login page
                Response.Redirect("CustomerPriceList.aspx");
            }

            if (!IsPostBack)
            {
             
                // An order started earlier in the session is shown again. Otherwise the grid is
                // bound to an empty string, which has no items, so EmptyDataText appears.
                if (Session["OrderTable"] != null)
                {
                    BindGrid();
                }
                else
                {

                    OrderGrid.EmptyDataText = "No Items Added";
                    OrderGrid.DataSource = "";
                    OrderGrid.DataBind();

                }
                // Any query string key triggers this. Convert.ToInt32 returns 0 for a missing ID,
                // which falls to the else branch and disables the add button.
                if (Request.QueryString.Keys.Count > 0)
                {
                    int orderID = -1;
                    int productID = Convert.ToInt32(Request.QueryString["ID"]);
                    // The product ID is kept in a hidden field because the add handler runs on a
                    // later postback and reads it there.
                    HiddenProductID.Value = productID.ToString();
                    if (Session["OrderID"] != null)
                    {
                        // An order ID already in the session is copied to the hidden field that
                        // btnPlaceOrder_Click parses.
                        orderID = int.Parse(Session["OrderID"].ToString());
                        hiddenOrderHeaderID.Value = orderID.ToString();
                    }

                    if (productID > 0)
                    {
                        string Code = "";
                        string Description = "";
                        string Measure = "";
                        string PriceList = "";
                        decimal ProductPrice = 0.0M;

                        try
                        {
                            using (Entities1 _dbContext = new Entities1())
                            {
                                // FirstOrDefault gives null for an unknown ID, which shows the
                                // alert and leaves the fields empty.
                                Product product = _dbContext.Products.FirstOrDefault(item => item.ID == productID);
                                if (product != null)
                                {
                                    Code = product.Code;
                                    Description = product.Description;
                                    Measure = product.Measure;
                                    PriceList = Session["PriceList"].ToString();

                                    // The session price list name picks which product price to
                                    // show; an unrecognised name, or a price with no value, leaves
                                    // 0. GetProductPrice uses the same mapping, so both must
                                    // change together when a list is added.
                                    if (PriceList == "WholesalePrice")
                                    {
                                        if (product.WholeSalePrice.HasValue)
                                        {
                                            ProductPrice = product.WholeSalePrice.Value;
                                        }

                                    }
                                    else if (PriceList == "RetailPrice")
                                    {
                                        if (product.RetailPrice.HasValue)
                                        {
                                            ProductPrice = product.RetailPrice.Value;
                                        }
                                    }
                                    else if (PriceList == "ConsignmentPrice")
                                    {
                                        if (product.ConsignmentPrice.HasValue)
                                        {
                                            ProductPrice = product.ConsignmentPrice.Value;
                                        }
                                    }
                                    else if (PriceList == "PriceList1")
                                    {
                                        if (product.PriceList1.HasValue)
                                        {
                                            ProductPrice = product.PriceList1.Value;
                                        }
                                    }
                                    else if (PriceList == "PriceList2")
                                    {
                                        if (product.PriceList2.HasValue)
                                        {
                                            ProductPrice = product.PriceList2.Value;
                                        }
                                    }
                                    else if (PriceList == "PriceList3")
                                    {
                                        if (product.PriceList3.HasValue)
                                        {
                                            ProductPrice = product.PriceList3.Value;
                                        }
                                    }

                                    txtCode.Text = Code;
                                    txtDescription.Text = Description;
                                    txtMeasure.Text = Measure;
                                    // Format "F" uses two decimals, so 12.5 shows as 12.50.
                                    txtUnitPrice.Text = ProductPrice.ToString("F");
                                    
                                }
                                else
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist, Verify Code');", true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.Write("Error", "**Exception  in  Page_Load()**", ex);
                            Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Getting Product Details');", true);
                        }

                    }
                    else { btnAddToOrder.Enabled = false; }

                }
            }

        }

        /// <summary>
        /// Clearing the session drops the customer, the price list and the pending order together.
        /// </summary>
        protected void LogOut_Click(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect("CustomerPriceList.aspx");
        }

        protected void btnToProductsList_Click(object sender, EventArgs e)
        {
            // Passing false lets the page finish rather than ending the response, and the pending
            // order stays in the session.
            Response.Redirect("CustomerPriceList.aspx", false);
        }

        protected void btnAddToOrder_Click(object sender, EventArgs e)
        {
            // The empty table only gives the columns their shape when no order exists yet. An
            // existing session table replaces it, and rows added below go into that same object.
            DataTable dtOrder = new DataTable();
            dtOrder.Columns.Add("ProductID");
            dtOrder.Columns.Add("Code");
            dtOrder.Columns.Add("Description");
            dtOrder.Columns.Add("Measure");
            dtOrder.Columns.Add("Notes");
            dtOrder.Columns.Add("QuantityOrdered");
            dtOrder.Columns.Add("UnitPrice");
            dtOrder.Columns.Add("TotalPrice");

            if (Session["OrderTable"] != null)
            {
                dtOrder = (DataTable)Session["OrderTable"];
            }

            // Quantity must parse as an int before any database work. int.Parse accepts signed
            // text such as -2, so only empty, non-numeric and out-of-range entries are turned away
            // here.
            if (txtQuantity.Text == String.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter valid Quantity');", true);
                return;

            }
            try
            {
                int test = int.Parse(txtQuantity.Text);
            }
            catch (System.FormatException ex1)
            {
                Trace.Write("Error", "**FormatException for Quantity in  btnAddToOrder_Click()**", ex1);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter Quantity as Number');", true);

                return;
            }
            catch (System.OverflowException)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter valid Quantity');", true);
                return;
            }


            int Quantity = 0;
            decimal Price = 0.0M;
            // The product comes from the hidden field set in Page_Load, not from the code box.
            int productID = int.Parse(HiddenProductID.Value);

            try
            {
                using (Entities1 _dbContext = new Entities1())
                {
                    if (txtQuantity.Text != String.Empty)
                    {
                        Quantity = int.Parse(txtQuantity.Text);
                    }

                    Product product = _dbContext.Products.FirstOrDefault(item => item.ID == productID);
                    if (product != null)
                    {
                        // The price is read again from the database using the session price list,
                        // not taken from the unit price box. It is rounded to two places with
                        // midpoints away from zero, so 2.345 becomes 2.35. An unknown product
                        // leaves Price at 0.
                        Price = Math.Round(GetProductPrice(product), 2, MidpointRounding.AwayFromZero);
                    }

                    // For 3 units at 2.35 this is 7.05.
                    totalprice = Quantity * Price;

                    bool productFound = false;
                    // Rows are matched on column 0, the product ID. A match adds the new quantity
                    // to column 5 and recomputes column 7 at the current price, so a line of 3
                    // plus 2 more at 2.35 becomes 5 and 11.75. The loop does not stop at the first
                    // match, and the stored unit price and notes keep their earlier values.
                    if (dtOrder.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtOrder.Rows.Count; i++)
                        {
                            if (productID == int.Parse(dtOrder.Rows[i].ItemArray[0].ToString()))
                            {
                                int qty = int.Parse(dtOrder.Rows[i].ItemArray[5].ToString()) + Quantity;
                                totalprice = qty * Price;

                                dtOrder.Rows[i].SetField(5, qty.ToString());
                                dtOrder.Rows[i].SetField(7, totalprice.ToString());
                                productFound = true;
                            }
                        }
                    }

                    if (!productFound)
                    {
                        // Columns were added without a type, so each value is stored as its string
                        // form; this is why the merge above parses cells back to int.
                        dtOrder.Rows.Add(productID, txtCode.Text, txtDescription.Text, txtMeasure.Text, txtNotes.Text,
                                                 Quantity, Price, totalprice);
                    }
                    // BindGrid reads the order back from the session, so the table must be stored
                    // before it runs.
                    Session["OrderTable"] = dtOrder;

                    BindGrid();

                    // Clearing the fields, setting the product ID to -1 and disabling the button
                    // mean another product must be picked through the query string before the next
                    // add.
                    txtCode.Text = "";
                    txtDescription.Text = "";
                    txtMeasure.Text = "";
                    txtUnitPrice.Text = "";
                    txtQuantity.Text = "";
                    txtNotes.Text = "";
                    HiddenProductID.Value = "-1";
                    btnAddToOrder.Enabled = false;
                }
            }
            catch (System.FormatException ex1)
            {
                Trace.Write("Error", "**FormatException  in  btnAddToOrder_Click()**", ex1);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex1);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Add to Order');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  btnAddToOrder_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Add to Order');", true);
            }
        }

        /// <summary>
        /// Convert.ToString turns a missing session value into an empty string, which matches no
        /// list and yields 0 rather than throwing. A named list whose price has no value also
        /// yields 0.
        /// </summary>
        private decimal GetProductPrice(Product product)
        {
            string priceList = Convert.ToString(Session["PriceList"]);
            decimal? price = null;
            if (priceList == "WholesalePrice") price = product.WholeSalePrice;
            else if (priceList == "RetailPrice") price = product.RetailPrice;
            else if (priceList == "ConsignmentPrice") price = product.ConsignmentPrice;
            else if (priceList == "PriceList1") price = product.PriceList1;
            else if (priceList == "PriceList2") price = product.PriceList2;
            else if (priceList == "PriceList3") price = product.PriceList3;
            return price.HasValue ? price.Value : 0.0M;
        }

        /// <summary>
        /// Shows the session order, or an empty table with the same columns, then sums the
        /// total-price cell of each grid row into the footer. The code treats cells 1 to 8 as the
        /// eight table columns in order, with cell 8 as the line total; totals of 7.05 and 11.75
        /// give a footer of $18.80. Any failure is logged and alerted instead of raised.
        /// </summary>
        private void BindGrid()
        {
            DataTable dtOrder = new DataTable();
            dtOrder.Columns.Add("ProductID");
            dtOrder.Columns.Add("Code");
            dtOrder.Columns.Add("Description");
            dtOrder.Columns.Add("Measure");
            dtOrder.Columns.Add("Notes");
            dtOrder.Columns.Add("QuantityOrdered");
            dtOrder.Columns.Add("UnitPrice");
            dtOrder.Columns.Add("TotalPrice");

            if (Session["OrderTable"] != null)
            {
                dtOrder = (DataTable)Session["OrderTable"];
            }

            try
            {
                decimal TotPrice = 0.0M;
                OrderGrid.DataSource = dtOrder;
                OrderGrid.DataBind();

                if (OrderGrid.Rows.Count > 0)
                {
                    for (int i = 0; i < OrderGrid.Rows.Count; i++)
                    {
                        if (OrderGrid.Rows[i].Cells[8].Text != String.Empty)
                        {
                            TotPrice += decimal.Parse(OrderGrid.Rows[i].Cells[8].Text);
                        }
                    }
                    OrderGrid.FooterRow.Cells[8].Text = "$" + TotPrice.ToString("F");
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  BindGrid()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Binding Grid');", true);
            }
        }

        /// <summary>
        /// Only an order ID of -1 leads to an insert; any other value passes through the
        /// transaction block without writing. An empty grid skips the block entirely.
        /// </summary>
        protected void btnPlaceOrder_Click(object sender, EventArgs e)
        {

            int orderID = -1;
            if (hiddenOrderHeaderID.Value != null)
            {
                orderID = int.Parse(hiddenOrderHeaderID.Value);
            }
            if (OrderGrid.Rows.Count > 0)
            {
                using (Entities1 _dbContext = new Entities1())
                {

                    using (System.Data.Entity.DbContextTransaction transaction1 = _dbContext.Database.BeginTransaction())
                    {
                       
                        try
                        {
                            // The customer ID in the session becomes the header's owner; without
                            // it, the customer is asked to log in again.
                            if (Session["CustomerID"] != null)
                            {
                              
                                  if (orderID == -1)
                                    {
                                        // The header and every detail are queued on one context
                                        // and written by the single SaveChanges below.
                                        CustomerOrderHeader header = new CustomerOrderHeader();
                                        header.OrderDate = DateTime.Now;
                                        header.CustomerID = int.Parse(Session["CustomerID"].ToString());

                                        _dbContext.CustomerOrderHeaders.Add(header);
                                        orderID = header.CustomerOrderHeaderID;
                                        Session["OrderID"] = orderID;

                                        // Details are read from the rendered grid cells, not from
                                        // the session table. An empty cell renders as &nbsp;, so
                                        // both checks leave that property unset. Cell 1 is the
                                        // product ID, followed by code, description, measure,
                                        // notes, quantity, unit price and total in cells 2 to 8.
                                        for (int i = 0; i < OrderGrid.Rows.Count; i++)
                                        {
                                            CustomerOrderDetail detail = new CustomerOrderDetail();
                                            detail.HeaderID = orderID;

                                            if (OrderGrid.Rows[i].Cells[1].Text != String.Empty && OrderGrid.Rows[i].Cells[1].Text != "&nbsp;")
                                            {
                                                detail.ItemNo = int.Parse(OrderGrid.Rows[i].Cells[1].Text);
                                            }
                                            if (OrderGrid.Rows[i].Cells[2].Text != String.Empty && OrderGrid.Rows[i].Cells[2].Text != "&nbsp;")
                                            {
                                                detail.Code = OrderGrid.Rows[i].Cells[2].Text;
                                            }
                                            if (OrderGrid.Rows[i].Cells[3].Text != String.Empty && OrderGrid.Rows[i].Cells[3].Text != "&nbsp;")
                                            {
                                                detail.Description = OrderGrid.Rows[i].Cells[3].Text;
                                            }
                                            if (OrderGrid.Rows[i].Cells[4].Text != String.Empty && OrderGrid.Rows[i].Cells[4].Text != "&nbsp;")
                                            {
                                                detail.Measure = OrderGrid.Rows[i].Cells[4].Text;
                                            }
                                            if (OrderGrid.Rows[i].Cells[5].Text != "" && OrderGrid.Rows[i].Cells[5].Text != "&nbsp;")
                                            {
                                                detail.Notes = OrderGrid.Rows[i].Cells[5].Text;
                                            }
                                            if (OrderGrid.Rows[i].Cells[6].Text != String.Empty && OrderGrid.Rows[i].Cells[6].Text != "&nbsp;")
                                            {
                                                detail.QuantityOrdered = int.Parse(OrderGrid.Rows[i].Cells[6].Text);
                                            }
                                            if (OrderGrid.Rows[i].Cells[7].Text != String.Empty && OrderGrid.Rows[i].Cells[7].Text != "&nbsp;")
                                            {
                                                detail.UnitPrice = decimal.Parse(OrderGrid.Rows[i].Cells[7].Text);
                                            }
                                            if (OrderGrid.Rows[i].Cells[8].Text != String.Empty && OrderGrid.Rows[i].Cells[8].Text != "&nbsp;")
                                            {
                                                detail.TotalPrice = decimal.Parse(OrderGrid.Rows[i].Cells[8].Text);
                                            }
                                           
                                            // Every new line starts with this production status.
                                            detail.ProductionOrderStatus = "NotOrderedYet";
                                            _dbContext.CustomerOrderDetails.Add(detail);
                                        }

                                        // The returned count covers the header and all details.
                                        // The header ID is read again after saving and put in the
                                        // session, where the email body picks it up.
                                        int ret = _dbContext.SaveChanges();
                                        orderID = header.CustomerOrderHeaderID;
                                        Session["OrderID"] = orderID;

                                        if (ret > 0)
                                        {
                                            // The commit comes before the screen reset and the
                                            // email, so a failure to send does not undo the stored
                                            // order; the email method catches its own errors.
                                            transaction1.Commit();

                                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Yours Orders are Placed');", true);

                                            // Dropping the session table and binding an empty
                                            // string empties the grid for the next order.
                                            Session["OrderTable"] = null;
                                            OrderGrid.DataSource = "";
                                            OrderGrid.DataBind();

                                            txtCode.Text = "";
                                            txtDescription.Text = "";
                                            txtMeasure.Text = "";
                                            txtUnitPrice.Text = "";
                                            txtQuantity.Text = "";
                                            txtNotes.Text = "";

                                            // This call must come before OrderID is reset to -1
                                            // below, because the message body reads the order
                                            // number from the session.
                                            SendEmailToDalbetix();

                                            //Need to reload for next insert
                                            orderID = -1;
                                            // Setting both the session value and the hidden field
                                            // to -1 is what makes the -1 check above pass on the
                                            // next submission.
                                            Session["OrderID"] = orderID;
                                            hiddenOrderHeaderID.Value = orderID.ToString();
                                            HiddenProductID.Value = "-1";
                                            btnAddToOrder.Enabled = false;
                                        }
                                    }
                                
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant get Customer details,Login again');", true);
                            }
                        }
                        catch (System.FormatException ex1)
                        {
                            // The rollback discards the header and details, and the session order
                            // ID goes back to -1 so a retry starts over. The pending rows stay in
                            // the session table.
                            transaction1.Rollback();
                            Session["OrderID"] = -1;
                            Trace.Write("Error", "**FormatException  in  btnPlaceOrder_Click()**", ex1);
                            Elmah.ErrorSignal.FromCurrentContext().Raise(ex1);
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Input was not in correct format');", true);

                        }
                        catch (Exception ex)
                        {
                            transaction1.Rollback();
                            Session["OrderID"] = -1;
                            Trace.Write("Error", "**Exception  in  btnPlaceOrder_Click()**", ex);
                            Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Place Order');", true);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Mails a notice naming the customer from the session, the current time and the session
        /// order number. No host or port is set here, so SmtpClient takes them from the
        /// application's mail settings; credentials are set explicitly and SSL is enabled. A send
        /// failure is logged, reported through Elmah and alerted under the key "alert". That key
        /// differs from "myalert", so the failure alert can appear alongside the order placed
        /// message.
        /// </summary>
        private void SendEmailToDalbetix()
        {
            string from = "order.sender@mail.example";
            string subject = "Received Customer Order from  " + Session["CurrentCustomer"] + " at " + System.DateTime.Now;
            string body = "Customer has placed Orders  Order Number : " + Session["OrderID"];

            MailMessage message = new MailMessage();
            NetworkCredential credentials = new NetworkCredential();
            SmtpClient client = new SmtpClient();

            try
            {
                message.From = new MailAddress(from);
                message.To.Add(new MailAddress("owner@mail.example"));
                message.To.Add(new MailAddress("developer@vendor.example"));
                message.Subject = subject;
                message.Body = body;

                client.Dispose();
                client = new SmtpClient();
                client.UseDefaultCredentials = false;
                credentials = new NetworkCredential("order.sender@mail.example", "<EMAIL_PASSWORD>");
                client.Credentials = credentials;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.EnableSsl = true;
                client.Send(message);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Error in SendEmail **", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "alert", "alert('Error in Sending Email');", true);
            }
            finally
            {
                // The finally block disposes the message and the client whether or not the send
                // succeeded.
                message.Dispose();
                client.Dispose();
                message = null;
                credentials = null;
                client = null;
            }
        }

        /// <summary>
        /// Removes the table row at the grid row's index, which assumes both hold the same rows in
        /// the same order. It then stores the table and rebinds so the footer total is recomputed.
        /// With no session order, the new empty table has no row to remove, and the resulting
        /// exception ends in the alert.
        /// </summary>
        protected void OrderGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                DataTable dtProduct = new DataTable();

                dtProduct.Columns.Add("ProductID");
                dtProduct.Columns.Add("Code");
                dtProduct.Columns.Add("Description");
                dtProduct.Columns.Add("Measure");
                dtProduct.Columns.Add("Notes");
                dtProduct.Columns.Add("QuantityOrdered");
                dtProduct.Columns.Add("UnitPrice");
                dtProduct.Columns.Add("TotalPrice");
              
                if (Session["OrderTable"] != null)
                {
                    dtProduct = (DataTable)Session["OrderTable"];

                }

                GridViewRow row = OrderGrid.Rows[e.RowIndex];
                dtProduct.Rows.RemoveAt(e.RowIndex);

                Session["OrderTable"] = dtProduct;

                BindGrid();

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  OrderGrid_RowDeleting()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Delete Material');", true);
            }
        }
      }
}
