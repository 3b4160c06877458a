/*
 * Serves a page that creates or edits a customer together with two address rows, one "Home" and
 * one "Work". Page_Load turns away requests that have no CurrentUserID in the session. On first
 * load it takes the ID from the query string, keeps it in HiddenPassedID for later postbacks, and
 * fills the form through LoadEdit when that ID is positive. On save, AddNew_Click reads the hidden
 * value back, validates the form, checks the username through ContactExistsAlready, and then calls
 * AddNewContact, which writes the customer and both addresses inside one transaction. Errors are
 * logged to Trace and Elmah and shown to the user as a browser alert registered under the key
 * "myalert".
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
    public partial class NewEditContact : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Redirect with true ends the response here, so a request without a logged-in user
            // never reaches the query-string handling below.
            if (Session["CurrentUserID"] == null)
            {
                //redirect to login page
                Response.Redirect("Login.aspx", true);
            }


               //Check for Querystring
            if (!Page.IsPostBack)
                {
                    int passedID=-1;
                    // Any query-string key at all selects this branch. If ID itself is absent,
                    // Convert.ToInt32 of null yields 0, so the hidden field holds "0" and no
                    // record is loaded.
                    if (Request.QueryString.Keys.Count > 0)
                    {
                        passedID = Convert.ToInt32(Request.QueryString["ID"]);
                        // The query string is only read on the first load, so the ID is kept in a
                        // hidden field that AddNew_Click and ContactExistsAlready parse back on
                        // postback.
                        HiddenPassedID.Value = passedID.ToString();
                        if (passedID > 0)
                        {
                            LoadEdit(passedID);
                        }
                    }
                }
        }

        /// <summary>
        /// Copies one customer and its Home and Work addresses into the form controls. If the
        /// customer is not found, the form is left as it is. If an address is not found, its block
        /// of fields stays empty.
        /// </summary>
        private void LoadEdit(int passedID)
        {
            try
            {
                using (var dbcontext = new Entities1())
                {
                    var obj = dbcontext.Customers.FirstOrDefault(a => a.ID == passedID);
                    if (obj != null)
                    {
                        tb_ContactFirstName.Text = obj.FirstName;
                        tb_ContactLastName.Text = obj.LastName;
                        txtuserName.Text = obj.UserName;
                        txtPassword.Text = obj.Password;
                        // Setting a value that is not among the list items throws, and that lands
                        // in the catch below as "Cant Load Customer".
                        dd_PriceList.SelectedValue = obj.PriceList;
                        txtEmail.Text = obj.Email;
                        txtWorkNumber.Text = obj.Phone;
                        txtMobile.Text = obj.Mobile;
                        txtFax.Text = obj.Fax;
                        txtCompany.Text = obj.Company;
                        txtWebsite.Text = obj.Website;
                        txtNotes.Text = obj.Notes;


                        // A null flag leaves the checkbox unchanged instead of forcing it off; the
                        // same holds for the retail flag below.
                        if (obj.ISWholeSaleCustomer != null)
                        {
                            if ((bool)obj.ISWholeSaleCustomer == true)
                                chkWholeSale.Checked = true;
                            else
                                chkWholeSale.Checked = false;
                        }


                        if (obj.ISRetailCustomer != null)
                        {
                            if ((bool)obj.ISRetailCustomer == true)
                                chkRetail.Checked = true;
                            else
                                chkRetail.Checked = false;
                        }

                        // Only the first row of each type is used, so any further Home or Work
                        // rows for the same customer are ignored.
                        var objAddress1 = dbcontext.Addresses.FirstOrDefault(a => a.CustomerID == passedID && a.AddressType == "Home");
                        if (objAddress1 != null)
                        {
                            txtLine1.Text = objAddress1.AddressLine1;
                            txtLine2.Text = objAddress1.AddressLine2;
                            txtCity.Text = objAddress1.City;
                            txtState.Text = objAddress1.State;
                            txtZip.Text = objAddress1.Zipcode;
                            txtCountry.Text = objAddress1.Country;
                        }


                        var objAddress2 = dbcontext.Addresses.FirstOrDefault(a => a.CustomerID == passedID && a.AddressType == "Work");
                        if (objAddress2 != null)
                        {
                            txtAdd2Line1.Text = objAddress2.AddressLine1;
                            txtAdd2Line2.Text = objAddress2.AddressLine2;
                            txtAdd2City.Text = objAddress2.City;
                            txtAdd2State.Text = objAddress2.State;
                            txtAdd2Zip.Text = objAddress2.Zipcode;
                            txtAdd2Country.Text = objAddress2.Country;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields filled before the failure stay on the page; the error is logged and a
                // single alert is shown.
                Trace.Write("Error", "**Exception  in  LoadEdit()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Load Customer');", true);

            }
        }

        protected void Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Contacts.aspx");
        }

        /// <summary>
        /// Returns true only when the transaction commits. A passedID of -1 inserts a new customer
        /// plus new Home and Work rows. Any other value loads that customer and overwrites its
        /// existing Home and Work rows in place. All control values are copied into locals first,
        /// and every write shares one transaction, so a failure undoes both the customer and the
        /// address changes.
        /// </summary>
        public bool AddNewContact(int passedID)
        {                  
                Customer obj;
                int custid;

                string txtFirstName, txtLastName, txtUsername, txtPasword, txtPriceList, txtAddress1Line1, txtAddress1Line2, txtAddress1City, txtAddress1State, txtAddress1Zip, txtAddress1Country,
                    txtAddress2Line1, txtAddress2Line2, txtAddress2City, txtAddress2State, txtAddress2Zip, txtAddress2Country, strEmail, strWorkNumber, strMobile, strFax,
                    strCompany, strWebsite, strNotes;
                bool txtWholesale = false, txtRetail = false;

                //Assign to local variables
                #region Assign Values to Variables
                txtFirstName = tb_ContactFirstName.Text;
                txtLastName = tb_ContactLastName.Text;
                // Usernames are stored lower-cased, matching the lower-cased value that
                // AddNew_Click checks for duplicates.
                txtUsername = txtuserName.Text.ToLower();
                txtPasword = txtPassword.Text;
                txtPriceList = dd_PriceList.SelectedValue;

                txtAddress1Line1 = txtLine1.Text;
                txtAddress1Line2 = txtLine2.Text;
                txtAddress1City = txtCity.Text;
                txtAddress1State = txtState.Text;
                txtAddress1Zip = txtZip.Text;
                txtAddress1Country = txtCountry.Text;

                txtAddress2Line1 = txtAdd2Line1.Text;
                txtAddress2Line2 = txtAdd2Line2.Text;
                txtAddress2City = txtAdd2City.Text;
                txtAddress2State = txtAdd2State.Text;
                txtAddress2Zip = txtAdd2Zip.Text;
                txtAddress2Country = txtAdd2Country.Text;

                strEmail = txtEmail.Text;
                strWorkNumber = txtWorkNumber.Text;
                strMobile = txtMobile.Text;
                strFax = txtFax.Text;
                strCompany = txtCompany.Text;
                strWebsite = txtWebsite.Text;
                strNotes = txtNotes.Text;

                if (chkWholeSale.Checked)
                    txtWholesale = true;
                else
                    txtWholesale = false;

                if (chkRetail.Checked)
                    txtRetail = true;
                else
                    txtRetail = false;

                #endregion

                using (var db = new Entities1())
                {
                    //begin transaction
                    using (var tran = db.Database.BeginTransaction())
                    {

                        // Everything from loading the customer to SaveChanges sits in this try. An
                        // unknown ID (a null customer) or a missing Home or Work row therefore
                        // throws, rolls back and returns false.
                        try
                        {

                            //If new, create new customer
                            if (passedID == -1)
                                obj = new Customer();
                            //else load existing customer
                            else
                                obj = db.Customers.FirstOrDefault(i => i.ID == passedID);
                            //update fields
                            obj.FirstName = txtFirstName;
                            obj.LastName = txtLastName;
                            obj.Email = strEmail;
                            obj.Phone = strWorkNumber;
                            obj.Mobile = strMobile;
                            obj.Fax = strFax;
                            obj.Company = strCompany;
                            obj.Website = strWebsite;
                            obj.Notes = strNotes;
                            obj.ISWholeSaleCustomer = txtWholesale;
                            obj.ISRetailCustomer = txtRetail;
                            obj.UserName = txtUsername;
                            obj.Password = txtPasword;
                            obj.PriceList = txtPriceList;

                            //if it is a new customer, add new row to Addresses
                            //otherwise Edit Address of existing customer
                            if (passedID == -1)
                            {
                                //add new obj to database
                                db.Customers.Add(obj);

                                custid = obj.ID;


                                //Add new addresses
                                Addresses address1 = new Addresses();
                                address1.CustomerID = custid;
                                address1.AddressType = "Home";
                                address1.AddressLine1 = txtAddress1Line1;
                                address1.AddressLine2 = txtAddress1Line2;
                                address1.City = txtAddress1City;
                                address1.State = txtAddress1State;
                                address1.Zipcode = txtAddress1Zip;
                                address1.Country = txtAddress1Country;
                                db.Addresses.Add(address1);

                                Addresses address2 = new Addresses();
                                address2.CustomerID = custid;
                                address2.AddressType = "Work";
                                address2.AddressLine1 = txtAddress2Line1;
                                address2.AddressLine2 = txtAddress2Line2;
                                address2.City = txtAddress2City;
                                address2.State = txtAddress2State;
                                address2.Zipcode = txtAddress2Zip;
                                address2.Country = txtAddress2Country;
                                db.Addresses.Add(address2);

                            }
                            //Exising customer -> Update Address TBL
                            else
                            {
                                // On edit, both address rows must already exist. First throws when
                                // the Home or Work row is absent, which sends control to the catch
                                // below.
                                custid = passedID;
                                //Address 1
                                var add1 = db.Addresses.First(a => a.CustomerID == passedID && a.AddressType == "Home");
                                add1.AddressLine1 = txtAddress1Line1;
                                add1.AddressLine2 = txtAddress1Line2;
                                add1.City = txtAddress1City;
                                add1.State = txtAddress1State;
                                add1.Zipcode = txtAddress1Zip;
                                add1.Country = txtAddress1Country;
                                //add2
                                var add2 = db.Addresses.First(a => a.CustomerID == passedID && a.AddressType == "Work");
                                add2.AddressLine1 = txtAddress2Line1;
                                add2.AddressLine2 = txtAddress2Line2;
                                add2.City = txtAddress2City;
                                add2.State = txtAddress2State;
                                add2.Zipcode = txtAddress2Zip;
                                add2.Country = txtAddress2Country;

                            }

                            //Save all changes
                            int numsaved = db.SaveChanges();


                            //Check if numsaved >0
                            if (passedID == -1)
                            {
                                // An insert counts as success only if it wrote at least one row;
                                // otherwise the transaction is rolled back and false is returned.
                                if (numsaved > 0)
                                {
                                    tran.Commit();
                                    return true;
                                }
                                else
                                {
                                    tran.Rollback();
                                    return false;
                                }
                            }
                            else
                            {
                                // On edit, zero changed rows still counts as success, because
                                // saving an unchanged form writes nothing.
                                if (numsaved >= 0)
                                {
                                    tran.Commit();
                                    return true;
                                }
                                else
                                {
                                    tran.Rollback();
                                    return false;
                                }
                            }
                        }

                        catch (Exception ex)
                        {
                            // Rollback comes first, so the database is restored before the error
                            // is reported. The caller's later "myalert" alert is not added,
                            // because ClientScript keeps only the first script registered per type
                            // and key.
                            tran.Rollback();
                            Trace.Write("Error", "**Exception  in  AddNewContact()**", ex);
                            ErrorSignal.FromCurrentContext().Raise(ex);
                            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error: Cant add/edit Customer');", true);
                            return false;
                        }

                    }
                }
               
        }

        /// <summary>
        /// Checks, in order, first name, username, no spaces in username or password, and username
        /// not taken. It stops at the first failure with an alert. Only after all checks pass does
        /// it call AddNewContact, then reports "added" or "updated" depending on whether the hidden
        /// ID was -1.
        /// </summary>
        protected void AddNew_Click(object sender, EventArgs e)
        {
            int passedID = -1;
            try
            {
                #region Validations
               
                // An empty or non-numeric hidden value throws here and is reported by the catch
                // below as "Error Saving Contact".
                passedID = int.Parse(HiddenPassedID.Value);
                
                if (tb_ContactFirstName.Text.Length <= 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid First Name');", true);
                    return;
                }

                if (txtuserName.Text.Length <= 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please provide a valid Username');", true);
                    return;
                }

                // The space checks run only on non-empty values, so an empty password passes and
                // is saved as empty.
                bool isSpaceInUsername = false;
                bool isSpaceInPassword = false;
                string txtUsername = txtuserName.Text.ToLower();
                string txtPasword = txtPassword.Text;

                //Set Username
                if (txtUsername.Length > 0)
                {
                    isSpaceInUsername = txtUsername.Contains(" ");

                    if (isSpaceInUsername)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Username without spaces in between');", true);
                        return;
                    }
                }


                //Set Password
                if (txtPasword.Length > 0)
                {
                    isSpaceInPassword = txtPasword.Contains(" ");

                    if (isSpaceInPassword)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Enter Password without spaces in between');", true);
                        return;
                    }
                }


                // The username is already known to be non-empty at this point, so this lookup
                // always runs. It receives the lower-cased value, the same form that AddNewContact
                // stores.
                bool isExistingForAdd = false;
                if (txtUsername != "")
                {
                    isExistingForAdd = ContactExistsAlready(txtUsername);
                }

                // ContactExistsAlready also returns true when its lookup fails, so a database
                // error blocks the save as well. In that case the user sees its error alert, since
                // it was registered first under the same key.
                if (isExistingForAdd)
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Username already taken');", true);
                    return;

                }

                #endregion

                //Execute 
                if (AddNewContact(passedID))
                {
                    if (passedID == -1)
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Contact Added');", true);
                    else
                        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Contact Updated');", true);
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Contact not added/updated');", true);
                }

            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in AddNew_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error Saving Contact');", true);
            }
        }

        /// <summary>
        /// Reports whether another customer already uses this username. It reads the current record
        /// ID from HiddenPassedID itself. A negative ID checks all customers with a positive ID;
        /// any other value excludes that ID, so editing a customer does not clash with its own
        /// username. Any error returns true, which blocks saving.
        /// </summary>
        protected bool ContactExistsAlready(string username)
        {
            int NumberOfRows = 0;
            string strSQL = "";
            int passedID = -1;

            SqlConnection cn = new SqlConnection();
            // This line runs before the try, so a missing setting throws out to the caller's
            // handler rather than into the catch blocks here.
            cn.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();

            try
            {
                passedID = int.Parse(HiddenPassedID.Value);

                SqlCommand cmd;
                if (passedID < 0)
                {
                    //' Creating an New Record
                    strSQL = "SELECT ID,UserName FROM TBL_Customers WHERE ID>0 AND UserName=@UserName";

                    //Step 1: Create a new empty ADO.NET SqlCommand object
                    cmd = new SqlCommand(strSQL);

                    //Step 2: Fill in the parameters
                    cmd.Parameters.AddWithValue("@UserName", username);

                }
                else
                {
                    //Editing an existing row
                    strSQL = "SELECT ID,UserName FROM TBL_Customers WHERE ID!=@userid AND UserName=@UserName";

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
                // ExecuteScalar returns the first column of the first matching row, which is that
                // customer's ID, or null when nothing matches; Convert.ToInt32 maps null to 0. For
                // example, a match on customer 12 gives 12, and the method returns true.
                NumberOfRows = Convert.ToInt32(cmd.ExecuteScalar());

                if (NumberOfRows > 0)
                    return true;
                else
                    return false;


            }
            catch (SqlException ex)
            {
                Trace.Write("Error", "**SQLException  in  ContactExistsAlready()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error in NewEdit Contact');", true);
                return true; //assume data exists
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ContactExistsAlready()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Error in NewEdit Contact');", true);
                return true; //assume data exists
            }

            finally
            {
                // The finally block runs on every path, including the early returns inside the
                // try, so the connection is closed whether the check succeeds or fails.
                if (cn.State != System.Data.ConnectionState.Closed)
                {
                    cn.Close();
                }

            }

        }

        
       
    }
}
