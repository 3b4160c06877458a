/*
 * Shows totals and a materials list for one production entry, whose number comes from the ID query
 * value. On first load a SqlCommand reads the summed labour hours and costs of the entry's header
 * rows into labels. A SqlDataSource then binds a grid of materials grouped by ID, unit,
 * description and unit cost, and the query text is kept in view state for sorting. Sorting appends
 * a checked column and a toggled direction to that stored text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class ProductionReport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Requests without CurrentUserID in session go to the login page.
                if (Session["CurrentUserID"] == null)
                {
                    Response.Redirect("Login.aspx", true);
                }

                if (!this.Page.IsPostBack)
                {
                    int entry_no = -1;
                    // Seeds the stored direction so that the first ascending sort click yields
                    // asc.
                    ViewState["HeaderSortDir"] = "";

                    // The presence of any query key triggers the read; Convert.ToInt32 returns 0
                    // for a missing ID and throws FormatException for text, which the general
                    // catch reports.
                    if (Request.QueryString.Keys.Count > 0)
                    {

                        entry_no = Convert.ToInt32(Request.QueryString["ID"]);
                    }

                    // Only a positive entry number loads data; otherwise the labels and grid stay
                    // as the markup leaves them.
                    if (entry_no > 0)
                    {
                        LblProductionNumber.Text = "Production Report for Entry Number " + entry_no;
                        LoadReportDetails(entry_no);
                        LoadMaterialsGrid(entry_no);

                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The login redirect ends the response this way; it is no error.
                throw;
            }
            catch (SqlException ex)
            {
                // SQL errors are caught before the general handler, and both log and alert in the
                // same way.
                Trace.Write("Error", "**SQLException  in  Page_Load()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Production Report Page load');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  Page_Load()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Production Report Page load');", true);
            }
        }
        private void LoadMaterialsGrid(int entry_no)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {


                // Sums the detail rows of every header with this EntryID per material, unit,
                // description and unit cost. Example: quantities 3 and 4 at unit cost 2 give one
                // row with 7, but the same material at costs 2 and 3 gives two rows.
                string selectCommand = "select MaterialID,Description,UM,Sum(ActualQuantity) as 'Quantity'," +
                            "UnitCost,  Sum(TotalCost) as 'TotalCost' from  Tbl_ProductionEntryDetails   " +
                            "where ProductionEntryHeaderID in    (select ProductionEntryID from  Tbl_ProductionEntryHeader where EntryID=@entryid)   " +
                            "group by MaterialID,UM,Description,UnitCost";
                SQL_ProductionOrderReport.SelectParameters.Add("entryid", entry_no.ToString());
                

                SQL_ProductionOrderReport.SelectCommand = selectCommand;
                // Kept without ORDER BY so that MaterialsGrid_Sorting can append one.
                ViewState["ReportSelectCommand"] = selectCommand;
                MaterialsGrid.DataSourceID = "SQL_ProductionOrderReport";
                MaterialsGrid.DataBind();      
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  LoadMaterialsGrid()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Loading Materials Grid');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadMaterialsGrid()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Loading Materials Grid');", true);
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                    myConnection.Close();
            }
        }
        private void LoadReportDetails(int entry_no)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                // Adds up all header rows of the entry, for example labour hours 3 and 2 give 5;
                // grouping by EntryID yields at most one row.
                string selectLoadDetails = "select EntryID,Sum(ActualTimeTaken) as 'LabourHours', " +
                            "   Sum(LabourCost) as 'LabourCost',   " +
                            "   Sum(MaterialCost) as 'MaterialCost',Sum(TotalCost) as 'TotalCost'  " +
                            "   from Tbl_ProductionEntryHeader where  " +
                            "   EntryID=@entrynumber group by EntryID ";

                SqlCommand myCommand = new SqlCommand(selectLoadDetails);
                myCommand.Parameters.AddWithValue("@entrynumber", entry_no);
                myCommand.Connection = myConnection;
                myConnection.Open();
                SqlDataReader myReader;

                myReader = myCommand.ExecuteReader();


                // The loop runs at most once, and with no header rows the labels keep their markup
                // text.
                while (myReader.Read())
                {
                    LblLabourHours.Text = myReader["LabourHours"].ToString();
                    LblLabourCost.Text = myReader["LabourCost"].ToString();
                    LblMaterialCost.Text = myReader["MaterialCost"].ToString();
                    LblTotalCost.Text = myReader["TotalCost"].ToString();
                }
            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  LoadReportDetails()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in LoadReportDetails');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadReportDetails()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error in Load Report Details');", true);
            }
            finally
            {
                // The connection is closed both after success and after a caught error.
                if (myConnection.State != ConnectionState.Closed)
                    myConnection.Close();
            }
        }

        protected void btnBackToProductionOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductionEntries.aspx");
        }

        protected void MaterialsGrid_Sorting(object sender, GridViewSortEventArgs e)
        {
            // A sort expression reaches the SQL text only if it matches a grid column's
            // SortExpression; otherwise the grid is left as it is.
            if (!MaterialsGrid.Columns.Cast<DataControlField>().Any(c => c.SortExpression == e.SortExpression))
                return;
            SQL_ProductionOrderReport.SelectCommand = ViewState["ReportSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);
            MaterialsGrid.DataSourceID = "SQL_ProductionOrderReport";
            MaterialsGrid.DataBind();
        }
        protected void MaterialsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = MaterialsGrid.Columns[i].HeaderText;
            }
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        /// <summary>
        /// Same toggle as on the entries page, using HeaderSortDir. Example: stored empty gives
        /// asc, a repeated ascending click gives desc, and a further one gives asc.
        /// </summary>
        private string GetHeaderSortDirection(SortDirection sSortDirCmd)
        {
            string stSortDir = "";
            if (sSortDirCmd == SortDirection.Ascending)
            {
                stSortDir = "asc";
                if (stSortDir == ViewState["HeaderSortDir"].ToString())
                    stSortDir = "desc";
            }
            else
                stSortDir = "desc";

            ViewState["HeaderSortDir"] = stSortDir;
            return stSortDir;
        }
    }
}
