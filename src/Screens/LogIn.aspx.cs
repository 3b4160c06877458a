/*
 * Handles sign-in. Empty fields are rejected, then the employee table is checked for a matching
 * user name and password. Only an admin match stores the user ID and name in session and redirects
 * to the landing page. Other outcomes stay on the page with an alert that tells a non-admin match
 * apart from no match.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class LogIn : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void DoLogIn_Click(object sender, EventArgs e)
        {
            // A length of zero or below means the box is empty. Whitespace alone still passes this
            // check.
            if (tb_UserName.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: User Name not long enough.');", true);
                return;
            }

            if (tb_Password.Text.Length <= 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Password not long enough.');", true);
                return;
            }

            // The session is cleared before checking, so a failed attempt also signs out whoever
            // was signed in before.
            Session.Clear(); //this removes all session state variables.


            // The user name is lowercased before the lookup, while the password is passed exactly
            // as typed.
            if (isValidUser(tb_UserName.Text.ToLower(), tb_Password.Text))
            {
                Response.Redirect("Landing.aspx");
            }
            else 
            {
                // isValidUser has already registered an alert under the same type and key
                // "myalert", and a second registration with that pair is ignored. So the message
                // from isValidUser is the one shown.
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: User Name or Password is incorrect.');", true);
            }
            
        }
        protected bool isValidUser(string user, string pass) 
        {
            try
            {
                // The first query returns an employee only if the user name, the password and
                // IsAdmin all match. Only that case sets the session values and returns true.
                using(Entities1 db = new Entities1()) {
                    //Find employee that is Admin
                    EmployeeTable adminEmp = db.EmployeeTables.FirstOrDefault
                        (emp => emp.UserName.Equals(user, StringComparison.Ordinal)
                                 && emp.Password.Equals(pass, StringComparison.Ordinal) 
                                 && emp.IsAdmin == true);

                    if (adminEmp != null){ 
                        Session["CurrentUserID"] = adminEmp.ID;
                        Session["CurrentEmployee"] = adminEmp.FirstName + " " + adminEmp.LastName;
                        return true;
                    }



                    //If that employee is not found, try to find an employee that matches the user and pass
                    // if they exist, it means they have correct user and password but not an admin.
                    EmployeeTable emp2 = db.EmployeeTables.FirstOrDefault
                        (emp1 => emp1.UserName.Equals(user, StringComparison.Ordinal)
                                && emp1.Password.Equals(pass, StringComparison.Ordinal));
                    if (emp2 != null) {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Access Denied');", true);
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Username and Password does not match');", true);
                    }

                    return false;
                    }
            }
            catch (Exception ex)
            {                
                Trace.Write("Error", "**Exception  in  isValidUser()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Logging in');", true);
                // On an exception the user stays signed out. The alert registered here takes the
                // "myalert" key, so the caller's alert is ignored.
                return false;
            }
        }
    }
}
