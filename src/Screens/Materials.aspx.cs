/*
 * Adds a material from the form, rejecting empty fields, and shows the materials list in a paged
 * grid. On success the new Material is saved through the entity context and the page redirects to
 * itself, so the form is empty again. Failures are logged and shown as an alert.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PelneTo.Screens
{
    public partial class Materials : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
        }

        protected void btn_AddMaterial_Click(object sender, EventArgs e)
        {
            // Each empty field stops the add with its own alert, checked in order: description,
            // unit, then cost.
            if (txtDescription.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter a Description');", true);
                return;
            }

            if (txtUnit.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Unit Measured');", true);
                return;
            }
            if (txtCost.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Cost');", true);
                return;
            }
          
            try
            {
                 
                Material mat = new Material();

                mat.Description = txtDescription.Text;
                mat.UM = txtUnit.Text;
                mat.CurrencyID = 1;
                // A cost that is not a number makes decimal.Parse throw before anything reaches
                // the database. The catch below then shows the error alert and nothing is saved.
                mat.Cost = decimal.Parse(txtCost.Text);

                if (chkDiscontinued.Checked)
                {
                    mat.Discontinued = true;
                }
                else {
                    mat.Discontinued = false;
                }

                //Add item to the entity
                using (Entities1 dbContext = new Entities1())
                {
                    dbContext.Materials.Add(mat);
                    dbContext.SaveChanges();
                }

                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Material Added');", true);
                // Passing false avoids the ThreadAbortException that ending the response would
                // raise, which the catch below would otherwise report as an error.
                Response.Redirect("Materials.aspx", false);

            }
            catch (Exception ex)
            {                
                Trace.Write("Error", "**Exception  in  Adding Material**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Add Material.');", true);
            }

        }

        protected void toInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("Inventory.aspx");
        }

        protected void MaterialsGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Each cell's tooltip is the header text of its column. This relies on every cell in
            // the row having a matching entry in the grid's Columns collection.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].ToolTip = MaterialsGrid.Columns[i].HeaderText;
            }
        }

        protected void MaterialsGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                

                // The new page index is set before rebinding the SQL_Materials source, so the bind
                // shows the requested page.
                MaterialsGrid.PageIndex = e.NewPageIndex;
               
                MaterialsGrid.DataSourceID = "SQL_Materials";
                MaterialsGrid.DataBind();

            }
            catch (Exception ex)
            {
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                Trace.Write("**Error in  MaterialsGrid_PageIndexChanging()** " + ex.ToString());
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Materials List');", true);
            }
        }

    }
}
