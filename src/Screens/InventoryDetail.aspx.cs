/*
 * Shows one inventory row, with its warehouse location and quantity columns, for the ID given in
 * the query string. Page_Load reads the ID on the first load only and calls LoadDetails, which
 * runs a parameterized query and binds InventoryDetailGrid straight from a data reader. Two
 * buttons lead back to the landing and inventory screens.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class InventoryDetail : System.Web.UI.Page
    {
        int passedID = -1;
        private DataTable dt;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Users without a session user ID are sent to the login page and the response ends.
            if (Session["CurrentUserID"] == null)
              {
                  Response.Redirect("Login.aspx", true);
              }
            if (!IsPostBack)
            {
                if (Request.QueryString.Keys.Count > 0)
                {
                    // Convert.ToInt32 gives 0 when ID is absent, so a query string without ID, or
                    // with an ID of zero or less, shows no details.
                    passedID = System.Convert.ToInt32(Request.QueryString["ID"]);
                    if (passedID > 0)
                    {
                        LoadDetails(passedID);
                    }
                }
            }
        }

        protected void LoadDetails(int ID)
        {
            SqlConnection myConn = new SqlConnection();
            //Read ConnectionString from the Web.Config
            myConn.ConnectionString = System.Configuration.ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                SqlCommand myCommand = new SqlCommand("SELECT W.Location as Location,I.Code as Code,I.Description,I.QtyReceive,I.QtyTransferIn, I.QtyTransferOut,I.QtySale, I.QtyAdjust,I.QtyInTransit,I.PhysicalAmount,I.QtyReservedForSale  FROM Tbl_Inventory I,Tbl_Warehouse W where I.WarehouseID=W.ID and I.ID=@ID");
                myCommand.Parameters.AddWithValue("@ID", ID);
                myCommand.Connection = myConn;
                myConn.Open();
                // The grid reads directly from the open reader, so the connection must stay open
                // until DataBind finishes; the finally block closes it after that.
                InventoryDetailGrid.DataSource = myCommand.ExecuteReader();
                InventoryDetailGrid.DataBind();

            }
            catch (SqlException Ex)
            {
                Trace.Write("Error", "**SQLException  in  LoadDetails()**", Ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Load Details.');", true);
            }
            catch (Exception Ex)
            {
                Trace.Write("Error", "**Exception  in  LoadDetails()**", Ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(Ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Load Details.');", true);
            }
            finally
            {
                // Runs after success or either error, so the connection is closed whichever path
                // was taken.
                if (myConn.State != ConnectionState.Closed)
                    myConn.Close();
            }
        }

        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }

        protected void btn_ToInventory_Click(object sender, EventArgs e)
        {
               Response.Redirect("Inventory.aspx");
        }
    }
}
