/*
 * Serves a page that creates or edits a single employee record. Page_Load requires CurrentUserID
 * in the session and, on first load, stores the query-string ID in HiddenPassedID and fills the
 * form from the matching employee. AddNew_Click reads that ID back, validates every field, checks
 * the username with EmployeeExistsAlready, and then inserts or updates through the entity context.
 * After a save, the hidden field is set to the saved row's ID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elmah;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public partial class NewEditEmployee : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Redirect with true ends the response, so nothing below runs for a request without a
            // logged-in user.
            if (Session["CurrentUserID"] == null)
            {
                //redirect to login page
                Response.Redirect("Login.aspx", true);
            }

            //Check for Querystring
            if (!Page.IsPostBack)
            {
                int passedID = -1;
                if (Request.QueryString.Keys.Count > 0)
                {
                    // A query string without ID gives 0, which is stored in the hidden field but
                    // loads nothing.
                    passedID = Convert.ToInt32(Request.QueryString["ID"]);
                    HiddenPassedID.Value = passedID.ToString();
                    if (passedID > 0)
                    {
                        LoadEdit(passedID);
                    }
                }
            }
        }
        private void LoadEdit(int passedID)
        {
            try
            {
                using (var dbcontext = new Entities1())
                {
                    var obj = dbcontext.EmployeeTables.FirstOrDefault(e => e.ID == passedID);
                    if (obj != null)
                    {
                        tb_EmployeeFirstName.Text = obj.FirstName;
                        tb_EmployeeLastName.Text = obj.LastName;
                        tb_UserName.Text = obj.UserName;
                        tb_Password.Text = obj.Password;

                        // The nullable columns fill their controls only when they hold a value;
                        // otherwise the salary box and the admin checkbox keep their current
                        // state.
                        if (obj.SalaryPerHour.HasValue)
                            txtSalary.Text = obj.SalaryPerHour.Value.ToString();


                        if(obj.IsAdmin.HasValue)
                            chkAdmin.Checked = obj.IsAdmin.Value;


                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  LoadEdit()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Load Customer');", true);

            }
        }

        protected void Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Employee.aspx");
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }
        /// <summary>
        /// Runs the same lookup as the contact page's duplicate check, against TBL_Employees,
        /// except that the record ID is passed in by the caller. Any error returns true, so the
        /// save is blocked.
        /// </summary>
        protected bool EmployeeExistsAlready(string username,int passedID)
        {
            int NumberOfRows = 0;
            string strSQL = "";

            //Create a SqlConnection object
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                SqlCommand cmd;
                if (passedID < 0)
                {
                    //Come Under Add New
                    strSQL = "SELECT ID,UserName FROM TBL_Employees WHERE ID>0 AND UserName=@UserName";

                    //Step 1: Create a new empty ADO.NET SqlCommand object
                    cmd = new SqlCommand(strSQL);

                    //Step 2: Fill in the parameters
                    cmd.Parameters.AddWithValue("@UserName", username);

                }
                else
                {
                    //Come under Edit
                    strSQL = "SELECT ID,UserName FROM TBL_Employees WHERE ID!=@userid AND UserName=@UserName";

                    //Step 1: Create a new empty ADO.NET SqlCommand object
                    cmd = new SqlCommand(strSQL);
                    //Step 2: Fill in the parameters
                    cmd.Parameters.AddWithValue("@UserName", username);
                    cmd.Parameters.AddWithValue("@userid", passedID);

                }
                // Step 3: Set its Connection property
                cmd.Connection = cn;
                // Step 4: Open the connection, execute the command, and close the connection
                cn.Open();
                // The scalar is the first matching employee's ID, or null when nothing matches,
                // and Convert.ToInt32 maps null to 0.
                NumberOfRows = Convert.ToInt32(cmd.ExecuteScalar());

                if (NumberOfRows > 0)
                    return true;
                else
                    return false;


            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  EmployeeExistsAlready()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error in NewEdit Employee');", true);
                return true; //assume data exists
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  EmployeeExistsAlready()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error in NewEdit Employee');", true);
                return true; //assume data exists
            }

            finally
            {
                if (cn.State != System.Data.ConnectionState.Closed)
                {
                    cn.Close();
                }

            }

        }

        protected void AddNew_Click(object sender, EventArgs e)
        {
            EmployeeTable obj;
            decimal persalary=0.0m;
            // The hidden value is parsed before the try below, so an exception from that parse is
            // not handled in this method.
            int passed_ID = -1;

            //check for hidden field
            passed_ID = int.Parse(HiddenPassedID.Value);

            if (tb_EmployeeFirstName.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Employee First Name');", true);
                return;
            }

            if (tb_EmployeeLastName.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Employee Last Name');", true);
                return;
            }

            if (tb_UserName.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Employee User Name');", true);
                return;
            }

            if (tb_Password.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Employee Password');", true);
                return;
            }


            // This check runs before the salary check, so a taken username is reported even when
            // the salary is also invalid.
            if (EmployeeExistsAlready(tb_UserName.Text.ToLower(), passed_ID))
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Username exists already');", true);
                return;
            }

            // An empty salary skips parsing and leaves persalary at 0, so the row is saved with
            // SalaryPerHour 0. Text such as "12.50" is parsed using the current culture.
            if (txtSalary.Text != "" && !decimal.TryParse(txtSalary.Text, out persalary))
            {
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Employee Salary');", true);
                return;
            }


            bool isAdmin = chkAdmin.Checked;
           
          

            try
            {
                using (var dbcontext = new Entities1())
                {
                    //if new
                    if (passed_ID < 0)
                        obj = new EmployeeTable();
                    //if exisitng
                    else
                        obj = dbcontext.EmployeeTables.FirstOrDefault(emp => emp.ID == passed_ID);

                    //update fields
                    if (obj != null)
                    {
                        obj.FirstName = tb_EmployeeFirstName.Text;
                        obj.LastName = tb_EmployeeLastName.Text;
                        // The username is stored lower-cased, the same form that was checked for
                        // duplicates.
                        obj.UserName = tb_UserName.Text.ToLower();
                        obj.Password = tb_Password.Text;
                        obj.SalaryPerHour = persalary;
                        obj.IsAdmin = isAdmin;

                    }

                    //if new add new obj to employees
                    if (passed_ID == -1)
                         dbcontext.EmployeeTables.Add(obj);

                    //save changes
                    int numsaved = dbcontext.SaveChanges();


                    // After SaveChanges, obj.ID holds the saved row's key, so the next click takes
                    // the edit path instead of inserting again. If the employee being edited was
                    // not found, obj is null here and the exception goes to the catch.
                    HiddenPassedID.Value = obj.ID.ToString();
                    //Check if numsaved >=0
                    if (numsaved >= 0)
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Employee Details Saved');", true);


                }

            }
            catch (Exception ex)
            {

                Trace.Write("Error", "**Exception  in  AddNew_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                // Every failure in loading or saving the employee ends here with a single alert.
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Adding Employee');", true);

            }


        }

    }
}
