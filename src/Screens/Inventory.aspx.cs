/*
 * Lists per-warehouse inventory rows for a signed-in user and links to the other inventory
 * screens. A search builds a filtered SELECT on Tbl_Inventory joined to Tbl_Warehouse, binds it to
 * InventoryGrid through SQL_Inventory and keeps the query text in ViewState. Sorting and paging
 * later reuse that stored text, so a search must run before either of them. Each bound row is
 * checked against its product's alert count and turns red when stock is low. The grid can be
 * exported as an HTML file that Excel opens, and one button seeds a zero-quantity inventory entry
 * for every warehouse and product pair that lacks one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Drawing;
using System.Data.Entity;
 
     namespace PelneTo.Screens
     {
         public partial class Inventory : System.Web.UI.Page
         {
 
             protected void Page_Load(object sender, EventArgs e)
             {
                // Any request without a user in session goes to the login page, and passing true
                // ends the response so none of the code below runs.
                if (Session["CurrentUserID"] == null)
                {
                    Response.Redirect("Login.aspx", true);
                }


                 // Seeded only on the first load so GetHeaderSortDirection can call ToString on it
                 // and its first ascending request yields asc.
                 if (!IsPostBack)
                 {
                   //Initial  
                    ViewState["HeaderSortDir"] = "";
                 }
             }
 
             protected void btnLoans_Click(object sender, EventArgs e)
             {
                 Response.Redirect("Loans.aspx");
             }
 
             protected void btnReturns_Click(object sender, EventArgs e)
             {
                 Response.Redirect("Returns.aspx");
             }

             protected void toLanding_Click(object sender, EventArgs e)
             {
                 Response.Redirect("Landing.aspx");
             }

             protected void toAdjustments_Click(object sender, EventArgs e)
             {
                 Response.Redirect("InventoryAdjustment.aspx");
             }
 
             protected void toTransfers_Click(object sender, EventArgs e)
             {
                 Response.Redirect("InventoryTransfer.aspx");
             }


             protected void btnExportToExcel_Click(object sender, EventArgs e)
             {
                 ExportToExcel();
             }

             private void ExportToExcel()
             {
                 // Exports only when the grid already holds rows from a search; otherwise the user
                 // gets a browser alert.
                 if (InventoryGrid.Rows.Count > 0)
                 {
                     Response.Clear();
                     Response.Buffer = true;
 
                     // The grid's HTML markup is sent as an .xls attachment, which Excel opens as
                     // a table.
                     Response.AddHeader("content-disposition", "attachment;filename=InventoryList.xls");
                     Response.Charset = "";
                     Response.ContentType = "application/vnd.ms-excel";
                     // The body is UTF-16 and starts with its byte order mark so that non-ASCII
                     // text in codes and descriptions is read correctly.
                     Response.ContentEncoding = System.Text.Encoding.Unicode;
                     Response.BinaryWrite(System.Text.Encoding.Unicode.GetPreamble());
                     using (StringWriter sw = new StringWriter())
                     {
                         HtmlTextWriter hw = new HtmlTextWriter(sw);
                         // Rendering the grid on its own like this works only because
                         // VerifyRenderingInServerForm is overridden below.
                         InventoryGrid.RenderControl(hw);
                         Response.Output.Write(sw.ToString());
                         Response.Flush();
                         // Response.End stops the page here, so none of the page's normal markup
                         // is appended after the grid.
                         Response.End();
                     }
                 }
                 else
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('No Results to Export, Search for Items, then Click Export');", true);
             }
 
             /// <summary>
             /// Left empty so that rendering InventoryGrid outside a server form during export does
             /// not throw.
             /// </summary>
             public override void VerifyRenderingInServerForm(Control control)
             {
             }
 
             protected void AddWarehouse_Click(object sender, EventArgs e)
             {
                 Response.Redirect("AddEditWarehouse.aspx");
             }
 
             protected void btn_Search_Click(object sender, EventArgs e)
             {
                 try
                 {
 
 
                     string code = txt_ItemCode.Text;
                     string desc = txtDesc.Text;
                     // An empty warehouse selection leaves warehouse_id at 0, which skips the
                     // warehouse filter below.
                     int warehouse_id = 0;
                     if (dd_Warehouse.SelectedValue != string.Empty)
                         warehouse_id = int.Parse(dd_Warehouse.SelectedValue);
 
                     using (SqlConnection myConn = new SqlConnection())
                     {
                         myConn.ConnectionString = System.Configuration.ConfigurationManager.AppSettings["myConnectionString"].ToString();
 
                         string cmd = "SELECT I.ID, W.Location,I.Code ,I.Description,I.QtyReceive,I.QtyTransferIn, I.QtyTransferOut,I.QtySale, I.QtyAdjust,I.QtyInTransit,I.PhysicalAmount,I.QtyReservedForSale  from Tbl_Inventory I left join Tbl_Warehouse W on I.WarehouseID=W.ID ";
                         // The always-true I.ID>0 condition lets every optional filter start with
                         // AND, and clearing the parameters stops filters from an earlier search
                         // from lingering.
                         string cndwhere = " where I.ID>0 ";
                         SQL_Inventory.SelectParameters.Clear();
 
                         if (code.Length > 0)
                         {
                             cndwhere += " AND ( I.Code LIKE  @product_Code  )";
                             // Prefix match: a code of AB becomes AB%, which matches AB12 but not
                             // XAB.
                             SQL_Inventory.SelectParameters.Add("product_Code", code + "%");
                         }
                         if (desc.Length > 0)
                         {
                             cndwhere += " AND ( I.Description LIKE  @product_desc  )";
                             // Substring match: the text may appear anywhere in the description.
                             SQL_Inventory.SelectParameters.Add("product_desc", "%" + desc + "%");
                         }
                         if (warehouse_id > 0)
                         {
                             cndwhere += " AND ( I.WarehouseID=@warehouse_id  )";
                             SQL_Inventory.SelectParameters.Add("warehouse_id", warehouse_id.ToString());
                         }
 
 
                         SQL_Inventory.SelectCommand = cmd + cndwhere;
                         InventoryGrid.DataSourceID = "SQL_Inventory";
                         InventoryGrid.DataBind();
                         // Stored without ORDER BY so InventoryGrid_Sorting can append its own
                         // order clause and paging can re-run the same filter.
                         ViewState["CurrentSelectCommand"] = cmd + cndwhere;
                     }
                 }
                 catch (Exception Ex)
                 {
                     Trace.Write("Error", "**Exception  in  btn_Search_Click()**", Ex);
                     Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
                 }
             }

             
             protected void btnView_Click(object sender, EventArgs e)
             {
                 try
                 {
                     Button button = (Button)sender;
                     // The button sits in a grid template, so its naming container is the row, and
                     // that row's index finds the inventory ID in DataKeys.
                     GridViewRow row = (GridViewRow)button.NamingContainer;
                     int id = int.Parse(InventoryGrid.DataKeys[row.RowIndex].Value.ToString());

                     // Passing false stops Redirect from ending the response inside the try, where
                     // the resulting abort would be caught below and show the error alert.
                     Response.Redirect("InventoryDetail.aspx?ID=" + id, false);
                 }
                 catch (Exception Ex)
                 {
                     Trace.Write("Error", "**Exception  in  btnView_Click()**", Ex);
                     Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant load Detail');", true);
                 }
             }

             protected void toMaterials_Click(object sender, EventArgs e)
             {
                 Response.Redirect("Materials.aspx");
             }


             protected void InventoryGrid_RowDataBound(object sender, GridViewRowEventArgs e)
             {
                 try
                 {

                 int x;
                 int physicalamount = 0;
                 string code="";
                 if (e.Row.RowType == DataControlRowType.DataRow)
                 {
                     int alert=0;
                     // Column 10 holds PhysicalAmount and column 1 holds Code, so these indexes
                     // must follow the grid's column order; an empty amount cell counts as 0.
                     if (e.Row.Cells[10].Text != string.Empty)
                         physicalamount = int.Parse(e.Row.Cells[10].Text);
                     code=e.Row.Cells[1].Text;
                     using (Entities1 db = new Entities1())
                     {
                         // First throws when no product has this code, and the catch below then
                         // raises the alert. A null AlertCount leaves the threshold at 0.
                         Product proditem = db.Products.First(a => a.Code == code);
                         if(proditem.AlertCount!=null)
                            alert=proditem.AlertCount.Value;
                     }
                     // Rows at or below the threshold turn red. With PhysicalAmount 3 and
                     // AlertCount 5 the row is red, and with 6 and 5 it is not. With no alert
                     // count, only 0 or less turns red.
                     if (physicalamount <= alert)
                          e.Row.ForeColor = System.Drawing.Color.Red;
                  
                     // Each cell index needs a matching entry in InventoryGrid.Columns, or the
                     // lookup throws and the catch reports it.
                     for (x = 0; x < e.Row.Cells.Count; x++)
                     {
                         //using column header text to set tool tip of each cell.
                         e.Row.Cells[x].ToolTip = InventoryGrid.Columns[x].HeaderText;
                     }
                 }
                 }
                  catch (Exception Ex)
                 {
                     Trace.Write("Error", "**Exception  in  InventoryGrid_RowDataBound()**", Ex);
                     Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in RowData Bound');", true);
                 }
             }
 
             /// <summary>
             /// For every warehouse and every product, creates an inventory entry with all
             /// quantities at 0 unless that pair already has one, then reports the added and
             /// existing counts. With 2 warehouses, 3 products and 1 existing pair, 5 entries are
             /// added and 1 is counted as existing.
             /// </summary>
             protected void btnAddEntryToInventoryTable_Click(object sender, EventArgs e)
             {
                int warehouseid=0;
                int productid=0;
                string code="";
                string desc="";
 
                string AddList="";
                int NewEntries=0;
                string ExistingList="";
                int ExistingEntries=0;

                // All inserts go through one context and one transaction, so either every missing
                // entry is saved or, after any exception, none are.
                using (Entities1 db = new Entities1())
                using (var transaction = db.Database.BeginTransaction())
                 {
                      try
                         {
                         List<Warehouse> warehouselist = db.Warehouses.ToList();
                            if (warehouselist.Count > 0)
                            {
                                foreach (var item in warehouselist)
                                {
                                    warehouseid = item.ID;
                                    if (warehouseid > 0)
                                    {
                                        // Products are re-read for each warehouse, so each
                                        // warehouse and product pair is visited once.
                                        List<Product> productlist = db.Products.ToList();
                                        if (productlist.Count > 0)
                                        {
                                            foreach(var item2 in productlist)
                                            {
                                                productid = item2.ID;
                                                code = item2.Code;
                                                desc = item2.Description;
                                                if (productid > 0)
                                                {
                                                    // This lookup queries the database, so entries
                                                    // queued earlier in this loop are not seen; since
                                                    // each pair is visited once, none is queued twice.
                                                    // SingleOrDefault throws if a pair already has two
                                                    // entries, which rolls back the whole run.
                                                    ProductInventory inventoryentry = db.ProductInventories.SingleOrDefault(entry => entry.WarehouseID == warehouseid && entry.ItemNo == productid);
                                                    if (inventoryentry == null)
                                                    {
                                                            ProductInventory newinventoryentry = new ProductInventory();
                                                            newinventoryentry.ItemNo=productid;
                                                            newinventoryentry.WarehouseID=warehouseid;
                                                            newinventoryentry.Code=code;
                                                            newinventoryentry.Description=desc;
                                                            newinventoryentry.QtyReceive=0;
                                                            newinventoryentry.QtyTransferIn=0;
                                                            newinventoryentry.QtyTransferOut=0;
                                                            newinventoryentry.QtySale=0;
                                                            newinventoryentry.QtyAdjust=0;
                                                            newinventoryentry.QtyInTransit=0;
                                                            newinventoryentry.QtyReservedForSale=0;
                                                            db.ProductInventories.Add(newinventoryentry);
                                                            // Codes are joined with a trailing comma, as in
                                                            // A1,B2, for the status text.
                                                            AddList+=code+",";
                                                         NewEntries++;
                                                    }
                                                    else
                                                    {
                                                        ExistingList+=inventoryentry.Code+",";
                                                        ExistingEntries++;
                                                    }

                                                }
                                                productid=0;
                                                code="";
                                                desc="";
                                            }
                                        }
                                    }
                                    warehouseid = 0;
                                }
                            }
                             

                             
                        

                            // One SaveChanges writes every queued insert. Its result is the number
                            // of rows written and is never negative, so the commit follows any
                            // save that does not throw.
                            int result=db.SaveChanges();
                            if(result >= 0)
                            {
                                    //sucess
                                transaction.Commit();
                                txtInventoryEntryStatus.Text= "New Added Entries: "+NewEntries+"List: "+AddList +" ------- Already Exists: " + ExistingEntries + " List: " +ExistingList;
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Inventory Updated');", true);
                                 
                            }
            }
            catch (Exception Ex)
            {
                // Undoes anything written inside the transaction before the error is logged and
                // reported.
                transaction.Rollback();

                 Trace.Write("Error", "**Exception  in  btnAddEntryToInventoryTable_Click()**", Ex);
                 Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                 ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Adding Entry to Inventory Table');", true);
            }
         }
        }
             /// <summary>
             /// Re-runs the last search with an ORDER BY. The query text comes from ViewState as
             /// stored by btn_Search_Click, so a search has to run first.
             /// </summary>
             protected void InventoryGrid_Sorting(object sender, GridViewSortEventArgs e)
             {
 
                 //Re-run the query //With sorting directive 
                 string sortExpression = SafeSortExpression(e.SortExpression);
                 SQL_Inventory.SelectCommand = ViewState["CurrentSelectCommand"].ToString() +
                      (sortExpression != null ? " ORDER BY " + sortExpression + " " + GetHeaderSortDirection(e.SortDirection) : "");
 
                 InventoryGrid.DataSourceID = "SQL_Inventory";
                 InventoryGrid.DataBind();
             }

             private static string SafeSortExpression(string sortExpression)
             {
                 // The name is pasted into the SQL, so only names made of letters, digits,
                 // underscores and dots pass. I.Code passes, while Code DESC, or anything with a
                 // space, returns null and the query runs unsorted.
                 if (string.IsNullOrEmpty(sortExpression) || !System.Text.RegularExpressions.Regex.IsMatch(sortExpression, @"^[A-Za-z0-9_\.]+$"))
                     return null;
                 return sortExpression;
             }

             private string GetHeaderSortDirection(SortDirection sSortDirCmd)
             {
                 string sNuevaDir;
                 // An ascending request gives asc, or desc if asc was stored last, so repeated
                 // clicks alternate; a descending request always gives desc. One stored value
                 // serves all columns, so a new column clicked after an ascending sort starts at
                 // desc.
                 if (sSortDirCmd == SortDirection.Ascending)
                 {
                     sNuevaDir = "asc";
                     if (sNuevaDir == ViewState["HeaderSortDir"].ToString()){
                         sNuevaDir = "desc";
                   }
                 }
                else
                    sNuevaDir = "desc";
 
                 ViewState["HeaderSortDir"] = sNuevaDir;
 
                 return sNuevaDir;
             }
             
 

             
             /// <summary>
             /// Paging rebinds from the stored query, which holds no ORDER BY.
             /// </summary>
             protected void InventoryGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
             {
                 // Paging re-runs the stored search, and the new page index is set before DataBind
                 // so the grid shows that page.
                 try
                 {
                 //Re-run the query
                 SQL_Inventory.SelectCommand = ViewState["CurrentSelectCommand"].ToString();
                 InventoryGrid.PageIndex = e.NewPageIndex;

                 InventoryGrid.DataSourceID = "SQL_Inventory";
                 InventoryGrid.DataBind();
                } catch (Exception ex)
                 {
                     Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                     Trace.Write("**Error in  InventoryGrid_PageIndexChanging()** " + ex);
                     ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Inventory List');", true);
                 }
             }
         }
       }
