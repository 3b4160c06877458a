/*
 * Lets a logged-in user add a warehouse and, in the same database transaction, create one
 * zero-quantity inventory row for every existing product. Page_Load sends visitors without a
 * CurrentUserID session value to the login page. The add button runs CreateWarehouse, which checks
 * the location, builds the warehouse from the text box and two check boxes, queues the inventory
 * rows and saves everything with one SaveChanges call. On success it commits and rebinds the
 * warehouse grid through LoadGrid; on any exception it rolls back, writes to the page trace and
 * Elmah, and shows a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace PelneTo.Screens
{
    public partial class AddEditWarehouse : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with true ends the response, so no handler runs for a visitor without a
            // session user.
            if (Session["CurrentUserID"] == null)
            {
                // User is not logged in, redirect to login page
                Response.Redirect("Login.aspx", true);
            }

        }
        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }
        protected void btn_AddWarehouse_Click(object sender, EventArgs e)
        {
            CreateWarehouse();
        }
        private void CreateWarehouse()
        {
            if (tb_Location.Text == "")
            {
                // Only an exactly empty string is rejected, so a location made of spaces passes.
                // Startup scripts are keyed by type and "myalert", and a second registration with
                // the same key in one request is ignored.
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Location');", true);
                return;
            }

            int newWarehouseID = 0;
            string location = tb_Location.Text;
            bool isHQ = false;
            bool isProductionFacility = false;

            // The context and its transaction are disposed at the end of these blocks. A
            // transaction that was not committed is rolled back on dispose, so leaving without
            // Commit writes nothing.
            using (Entities1 _dbContext = new Entities1())
            {
                using (System.Data.Entity.DbContextTransaction transaction1 = _dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        if (chkHQ.Checked)
                        {
                            isHQ = true;

                        }
                        if (chkProductionFacility.Checked)
                        {
                            isProductionFacility = true;
                        }
                       
                            Warehouse objWarehouse = new Warehouse();
                            objWarehouse.Location = location;
                            objWarehouse.IsHQ = isHQ;
                            objWarehouse.IsProductionFacility = isProductionFacility;

                            // Add only queues the entity for insertion; nothing reaches the
                            // database until SaveChanges below.
                            _dbContext.Warehouses.Add(objWarehouse);                           
                            newWarehouseID = objWarehouse.ID;
                                                      

                            // Every product gets an inventory row at this warehouse. With no
                            // products the loop adds nothing, but the warehouse itself is still
                            // saved and counted.
                            List<Product> products = _dbContext.Products.ToList();
                            if (products != null)
                            {
                               
                                foreach (Product p in products)
                                {
                                    ProductInventory prodinv = new ProductInventory();
                                    prodinv.WarehouseID = newWarehouseID;
                                    prodinv.ItemNo = p.ID;
                                    prodinv.Code = p.Code;
                                    prodinv.Description = p.Description;

                                    // All seven quantity counters start at zero for the new
                                    // location.
                                    prodinv.QtyReceive = 0;
                                    prodinv.QtyTransferIn = 0;
                                    prodinv.QtyTransferOut = 0;
                                    prodinv.QtySale = 0;
                                    prodinv.QtyAdjust = 0;
                                    prodinv.QtyInTransit = 0;
                                    prodinv.QtyReservedForSale = 0;

                                    _dbContext.ProductInventories.Add(prodinv);
                                }

                                // SaveChanges writes the warehouse and all queued inventory rows
                                // together and returns how many entries it wrote; with three
                                // products that is 1 + 3 = 4.
                                int ret = _dbContext.SaveChanges();


                                // A count above zero commits; otherwise the transaction is
                                // disposed uncommitted and no alert is shown.
                                if (ret > 0)
                                {
                                    transaction1.Commit();
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Warehouse Added');", true);
                                    LoadGrid();
                                }
                            }

                        
                    }

                    catch (System.Data.Entity.Validation.DbEntityValidationException ex1)
                    {
                        // The validation catch must come before the general one because
                        // DbEntityValidationException is itself an Exception.
                        transaction1.Rollback();
                        Trace.Write("Error", "**DBEntityValidationException  in  CreateEntriesInInventoryTable()**", ex1);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex1);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Validation Error: Cant Create Entries In Inventory Table');", true);
                    }
                    catch (Exception ex)
                    {
                        transaction1.Rollback();
                        Trace.Write("Error", "**Exception  in  CreateEntriesInInventoryTable()**", ex);
                        Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant Create Entries In Inventory Table');", true);
                    }
                }
            }
        }
   
   
    /// <summary>
    /// Points the data source at every row of Tbl_Warehouse and rebinds the grid so the new
    /// warehouse shows. A failure here only logs and alerts, because the insert has already been
    /// committed.
    /// </summary>
    private void LoadGrid()
    {
        try
        {
            SQL_Warehouses.SelectCommand = "SELECT * FROM Tbl_Warehouse";
            WarehousesGrid.DataSourceID = "SQL_Warehouses";
            WarehousesGrid.DataBind();
        }
        catch (Exception ex)
        {
            Trace.Write("Error", "**Exception  in  LoadGrid()**", ex);
            Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant Load Grid');", true);
        }
    }

    protected void SQL_Warehouses_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {

    }
}
}
