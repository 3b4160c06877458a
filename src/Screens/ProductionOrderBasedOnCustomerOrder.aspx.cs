/*
 * Builds a production order for one warehouse from customer order lines still marked
 * NotOrderedYet. Loading the grid sums the open customer quantities per item, joins that
 * warehouse's inventory, and records in view state the highest customer order detail ID at that
 * moment. ComputeItemsToOrder turns the stock figures into a shortfall. Making the order reads the
 * bound rows back and writes a header, detail lines, reserved stock and customer line status in
 * one Entity Framework transaction. A hidden field keeps the created order's ID across postbacks
 * so the page refuses a second order, and changing the warehouse clears the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class ProductionOrderBasedOnCustomerOrder : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests without CurrentUserID in session go to the login page, and the true
            // argument ends the response.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }

            if (!this.Page.IsPostBack)
            {
                // -1 marks that no production order has been made from this page yet; the
                // make-order handler stops when the field holds a positive ID.
                hiddenProductionOrderHeaderID.Value = "-1";
                ViewState["DetailSortDir"] = "";
            }
        }

        private void LoadOrderVsInventoryGrid()
        {
            // A warehouse is required because the inventory join is limited to one warehouse, and
            // 0 is the unselected value.
            if (DDWarehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }

            string warehouseid = DDWarehouse.SelectedValue;
            

            try
            {
                // The warehouse is part of the join, so an item with no inventory row for the
                // warehouse is still listed, with empty stock.
                string selectCmd = "With Details (ItemNo, Code, QuantityOrdered)  AS  " +
                                   "(   Select D.ItemNo, D.Code, SUM(D.QuantityOrdered)" +
                                   "   From Tbl_CustomerOrderDetail D where D.ProductionOrderStatus='NotOrderedYet'" +
                                   "   Group By D.ItemNo, D.Code  ) " +
                                   " SELECT CTE.ItemNo, CTE.Code, CTE.QuantityOrdered,I.QtyInTransit, I.PhysicalAmount, I.QtyReservedForSale " +
                                   " From Details CTE " +
                                   " LEFT OUTER JOIN Tbl_Inventory I ON CTE.ItemNo = I.ItemNo " +
                                   " AND I.WarehouseID = @warehouse_id";
                // Cleared so that repeated loads do not add warehouse_id a second time.
                SqlDataSource1.SelectParameters.Clear();
               
                if (warehouseid != "0")
                {
                    SqlDataSource1.SelectParameters.Add("warehouse_id", warehouseid);
                }
                
                  

                SqlDataSource1.SelectCommand = selectCmd;
                ViewState["currentHeaderSelectCommand"] = selectCmd;
                // Customer lines placed after this are not counted in the grid, so making the
                // order leaves them open.
                using (Entities1 context = new Entities1())
                {
                    // On an empty table the int? cast makes Max return null, which is stored as 0,
                    // so no customer line is later marked as ordered.
                    ViewState["LastCustomerOrderDetailID"] = context.CustomerOrderDetails.Max(d => (int?)d.CustomerOrderDetailID) ?? 0;
                }
                OrderVsInventoryGrid.DataSourceID = "SqlDataSource1";
                OrderVsInventoryGrid.DataBind();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadOrderVsInventoryGrid()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Load Grid');", true);
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void OrderVsInventoryGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Each cell takes as its tooltip the header text of the column at the same
                // position.
                e.Row.Cells[i].ToolTip = OrderVsInventoryGrid.Columns[i].HeaderText;
            }
        }

        protected void btnGetItemsToOrder_Click(object sender, EventArgs e)
        {
            LoadOrderVsInventoryGrid();

        }

        /// <summary>
        /// Returns how many units must be produced. Null inputs count as zero. Example: warehouse
        /// 10, transit 5, reserved 4, ordered 12 gives free 10-4=6 and 6 to order. Transit is not
        /// added to free, and free is 0 when more is reserved than is in the warehouse.
        /// </summary>
        protected string ComputeItemsToOrder(object amountTransit, object amountInWarehouse, object amountreserved, object amountordered)
        {
            int qty_in_warehouse = 0;
            int qty_in_transit = 0;
            int qty_reserved = 0;
            int qty_free = 0;
            int qty_ordered = 0;
            int qty_to_order = 0;
            try
            {
                // Null and DBNull both count as zero, as the left join gives null stock when the
                // warehouse has no inventory row for an item.
                if (amountTransit != null && amountTransit != DBNull.Value)
                {
                    qty_in_transit = int.Parse(amountTransit.ToString());
                }
                if (amountInWarehouse != null && amountInWarehouse != DBNull.Value)
                {
                    qty_in_warehouse = int.Parse(amountInWarehouse.ToString());
                }
                if (amountreserved != null && amountreserved != DBNull.Value)
                {
                    qty_reserved = int.Parse(amountreserved.ToString());
                }
                if (amountordered != null)
                {
                    qty_ordered = int.Parse(amountordered.ToString());
                }

                // When warehouse plus transit is zero or less, free stays 0. Example: warehouse 0,
                // transit 0, ordered 3 gives 3 to order.
                if ((qty_in_warehouse + qty_in_transit) > 0)
                {
                    qty_free = (qty_in_warehouse - qty_reserved) > 0 ? qty_in_warehouse - qty_reserved : 0;
                }
                // The amount to order is ordered minus free when that is positive, else 0.
                // Example: free 8, ordered 5 gives 0; free 2, ordered 5 gives 3.
                qty_to_order = (qty_free - qty_ordered) < 0 ? ((qty_free - qty_ordered) * -1) : 0;

                return qty_to_order.ToString();
            }
            catch (Exception ex)
            {
                // A value that int.Parse rejects ends up here, raises the alert and reports 0 to
                // order.
                Trace.Write("Error", "**Exception  in  ComputeItemsToOrder()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error:Calculating Items To Order');", true);
                return "0";
            }

        }

        /// <summary>
        /// Saves one production order header, a detail line for each grid row with a shortfall,
        /// adds the ordered amounts to reserved stock, and marks the open customer lines that the
        /// grid was loaded from as ordered, all in one transaction.
        /// </summary>
        protected void btnMakeProductionOrder_Click(object sender, EventArgs e)
        {
            string prod_description = "";
            string prod_um = "";
            string prod_notes = "";
            int qty_to_order = 0;
            int productionorderid = -1;
            if (hiddenProductionOrderHeaderID.Value != "" || hiddenProductionOrderHeaderID.Value!="0")
            {
                productionorderid = int.Parse(hiddenProductionOrderHeaderID.Value);
            }
            // A positive ID means this page already created an order, so a further click only
            // shows the alert.
            if (productionorderid > 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Production Order Created already');", true);
                return;
            }
            // The chosen warehouse becomes the header's warehouse and decides which inventory rows
            // get the reservation.
            if (DDWarehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            int myWarehouseID =int.Parse(DDWarehouse.SelectedValue);
            int myitem_number;
            string mycode;
            // The context is disposed in the outer finally, after the inner catch has rolled back
            // on any failure.
            Entities1 dbEntity = new Entities1();
            try
            {
                // Header, detail lines, reservations and status changes go through one SaveChanges
                // and commit together, so a failure at any point keeps all of them out.
                using (System.Data.Entity.DbContextTransaction dbTransaction = dbEntity.Database.BeginTransaction())
                {
                    try
                    {
                        //save this header and details
                        ProductionOrderHeader poh = new ProductionOrderHeader();
                        poh.OrderState = "Pending";
                        poh.OrderDate = System.DateTime.Now;
                        poh.ReleaseDate = null;
                        poh.ClosedDate = null;
                        // A missing CurrentUserID or CurrentEmployee in session throws here and
                        // rolls the transaction back.
                        poh.EmployeeID = int.Parse(Session["CurrentUserID"].ToString());
                        poh.EmployeeName = Session["CurrentEmployee"].ToString();
                        poh.CustomerID = null;
                        poh.WarehouseID = myWarehouseID;

                        dbEntity.ProductionOrderHeaders.Add(poh);
                        productionorderid = poh.ID;

                        // With no grid rows nothing is saved or committed and no message is shown.
                        if (OrderVsInventoryGrid.Rows.Count > 0)
                        {
                            foreach (GridViewRow gr in OrderVsInventoryGrid.Rows)
                            {
                                // The amount to order is read back from the row's LblToOrder
                                // label, not recomputed from the cells.
                                Label lbl = (Label)gr.FindControl("LblToOrder");

                                if (lbl != null && lbl.Text != string.Empty)
                                {
                                    qty_to_order = int.Parse(lbl.Text);

                                }
                                
                                // The first three cells are parsed as item number, code and
                                // ordered quantity; a non-numeric cell throws and rolls back the
                                // whole order.
                                myitem_number = int.Parse(gr.Cells[0].Text);
                                mycode = gr.Cells[1].Text;
                                int qty_ordered = int.Parse(gr.Cells[2].Text);

                                //get the descritpion
                                Product myproduct = dbEntity.Products.SingleOrDefault(p => p.ID == myitem_number && p.Code == mycode);

                                // When the product is not found, description and measure are left
                                // blank.
                                if (myproduct != null)
                                {
                                    prod_description = myproduct.Description;
                                    prod_um = myproduct.Measure;
                                    prod_notes = "";

                                }
                                else
                                {
                                    prod_description = "";
                                    prod_um = "";
                                }
                                
                                // Reserved stock grows by the full customer quantity, even when
                                // nothing needs producing; when the warehouse has no inventory row
                                // for the item, nothing is reserved.
                                if (qty_ordered > 0)
                                {
                                    //update reservered in tblinventory
                                   
                                    var myproductInventory = dbEntity.ProductInventories.SingleOrDefault(item => item.ItemNo == myitem_number && item.WarehouseID == myWarehouseID);
                                    if (myproductInventory != null)
                                    {
                                        myproductInventory.QtyReservedForSale += qty_ordered;
                                    }

                                }

                                // A detail line is written only for a positive shortfall, so items
                                // that stock covers get no production line.
                                if (qty_to_order > 0)
                                {
                                    //saving for use in report
                                    ProductionOrderDetail pd = new ProductionOrderDetail();
                                    pd.HeaderID = productionorderid;
                                    pd.ItemNo = myitem_number;
                                    pd.Code = mycode;
                                    pd.Description =prod_description;
                                    pd.Measure = prod_um;
                                    pd.Notes = prod_notes;
                                    pd.QuantityOrdered = qty_to_order;
                                    pd.CustomerOrderID = null;
                                    dbEntity.ProductionOrderDetails.Add(pd);
                                }
                            }
                            //update customer order detail status to completed
                            int lastCustomerOrderDetailID = (int)ViewState["LastCustomerOrderDetailID"];
                            // Open lines from all warehouses up to the stored cutoff are marked,
                            // matching the sums the grid showed, which had no warehouse filter.
                            var myCustomerOrderDetails = from d in dbEntity.CustomerOrderDetails where d.ProductionOrderStatus == "NotOrderedYet" && d.CustomerOrderDetailID <= lastCustomerOrderDetailID select d;

                            if (myCustomerOrderDetails != null)
                            {
                                foreach (CustomerOrderDetail cd in myCustomerOrderDetails)
                                {
                                    cd.ProductionOrderStatus = "OrderedOrAvailable";
                                }
                            }

                            dbEntity.SaveChanges();
                            dbTransaction.Commit();

                            // The header ID is read again after saving, and keeping it in the
                            // hidden field makes any later click stop at the already-created
                            // check.
                            productionorderid = poh.ID;
                            hiddenProductionOrderHeaderID.Value = productionorderid.ToString();

                            LblProductionOrderStatus.Text = "Production Order Number: " + productionorderid;

                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Production Order has been Created');", true);


                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one in SaveChanges or Commit, rolls back and
                        // shows the alert instead of the order number.
                        dbTransaction.Rollback();
                        Trace.Write("Error", "**Exception  in  MakeProductionOrder()**", ex);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant Make a Production Order');", true);
                    }
                }

            }
            finally
            {
                if (dbEntity != null)
                {
                    dbEntity.Dispose();

                }
            }
        }
        
        protected void DDWarehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unbinding removes rows loaded for the previous warehouse, so they cannot be turned
            // into an order under the new one.
            OrderVsInventoryGrid.DataSourceID = "";
            OrderVsInventoryGrid.DataBind();
        }
    }
}
