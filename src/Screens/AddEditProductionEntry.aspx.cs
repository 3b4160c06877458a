/*
 * Drives a web form that records production: a product is looked up by code, and materials with
 * quantities and costs are collected into a DataTable kept in the session and shown in
 * MaterialsGrid. Saving writes a ProductionEntryHeader, its ProductionEntryDetail rows and an
 * inventory increase in one database transaction. The table field is restored from
 * Session["DataTable"] on each postback, so every handler that changes it writes it back and calls
 * BindData to redraw the grid and the material total. Hidden fields carry state across postbacks:
 * HiddenProductID from the lookup, HiddenEntryID for the current ProductionEntry, and
 * HiddenEditIndex for a header picked in EntryGrid.
 */
using System;
using System.Data;
using System.Linq;

namespace PelneTo.Screens
{
    public partial class AddEditProductionEntry : System.Web.UI.Page
    {
        /// <summary>
        /// Material rows for the header being built or edited, with the seven columns from
        /// MakeDataTable. It lives only for one request, so Page_Load reloads it from the session
        /// on postback and handlers store it back after each change.
        /// </summary>
        DataTable table;
        /// <summary>
        /// On first load, prepares an empty material table, reads an optional entry ID, fills the
        /// employee and material lists, and selects the entry's warehouse. On postback, it only
        /// restores the material table from the session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user the request is redirected to the login page, and passing
            // true ends the response there, so nothing below runs.
            if (Session["CurrentUserID"] == null)
            {
                Response.Redirect("Login.aspx", true);
            }
            if (!IsPostBack)
            {
                // Stays -1 when the page opens as a new entry; only a positive ID from the query
                // string switches it to editing an existing ProductionEntry.
                int entry_id = -1;
                btnAddNewProductionEntry.Enabled = true;
                // Starts with an empty table, so the session never holds a stale material list
                // from an earlier visit when a fresh page opens.
                MakeDataTable();
                //check QueryString to get Entry' ID
                if (Request.QueryString.Keys.Count > 0)
                {
                    //it's an edit order, load Production Order' data
                    entry_id = Convert.ToInt32(Request.QueryString["ID"]);
                    // A missing "ID" key with other keys present converts null to 0, so no grid is
                    // loaded and 0 is stored as the entry ID, which later saves treat like a new
                    // entry.
                    if (entry_id > 0)
                    {
                        LoadGrid(entry_id);
                    }
                }
                // Later saves read this value: -1 or 0 makes btnAddNewProductionEntry_Click create
                // a new ProductionEntry, and a positive value attaches new headers to that entry.
                HiddenEntryID.Value = entry_id.ToString();
                try
                {
                    using (var data = new Entities1())
                    {
                        // Projects each employee to an ID plus "First Last" display name, so the
                        // dropdown shows full names while posting back the employee ID.
                        var emp_list = (from emp in data.EmployeeTables
                                        select new
                                        {
                                            ID = emp.ID,
                                            Name = emp.FirstName + " " + emp.LastName
                                        }).ToList();
                        ddEmployee.DataSource = emp_list;
                        ddEmployee.DataTextField = "Name";
                        ddEmployee.DataValueField = "ID";
                        ddEmployee.DataBind();
                        // Materials flagged as discontinued are left out; the dropdown value is
                        // CostID, which txtAddMaterial_Click parses as the material key.
                        dd_Materials.DataSource = data.Materials.Where(m => m.Discontinued != true).ToList();
                        dd_Materials.DataTextField = "Description";
                        dd_Materials.DataValueField = "CostID";
                        dd_Materials.DataBind();
                        // Only an existing entry restores its warehouse; a new entry leaves the
                        // warehouse choice to the user.
                        if (entry_id > 0)
                        {
                            var entry = data.ProductionEntries.SingleOrDefault(l => l.EntryID == entry_id);
                            if (entry != null)
                            {
                                dd_Warehouse.SelectedValue = entry.WarehouseID.ToString();
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any load failure is traced, sent to the error logger and shown as a browser
                    // alert, and the page still renders with whatever was bound before the
                    // exception.
                    Trace.Write("Error", "**Exception  in  Page_Load()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Load Product');", true);
                }
            }
            else
            {
                // On postback the material table comes back from the session; it is null after
                // ClearFields or if the session has lost it, which txtAddMaterial_Click handles by
                // recreating it.
                table = (DataTable)Session["DataTable"];
            }
            // Runs on both paths, so the session always holds the same table instance the handlers
            // in this request will change.
            Session["DataTable"] = table;
        }
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }
        /// <summary>
        /// Adds one material line for the looked-up product: checks the code, material and quantity
        /// inputs, reads the material's unit cost and unit of measure, finds the product's standard
        /// quantity for that material, and appends a row with the computed total cost.
        /// </summary>
        protected void txtAddMaterial_Click(object sender, EventArgs e)
        {
            try
            {
                int costid = 0;
                decimal amount = 0.0M;
                string material_description = "";
                decimal cost_per_um = 0.0M;
                string um = "";
                // Starts at -1; the real value comes from HiddenProductID, which stays -1 until
                // btnLookUp_Click finds a valid product.
                int productid = -1;
                decimal standard_quanity = 0.0M;
                decimal total_cost = 0.0M;
                var code = txtCode.Text.Trim();
                // Parsed before the input checks, so a malformed hidden value goes straight to the
                // FormatException handler.
                productid = int.Parse(HiddenProductID.Value.ToString());
                if (code == "" || code == string.Empty)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click LookUp');", true);
                    return;
                }
                if (dd_Materials.SelectedValue == string.Empty)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Material');", true);
                    return;
                }

                // Material keys come from the dropdown value, which Page_Load bound to CostID.
                costid = int.Parse(dd_Materials.SelectedValue);
                material_description = dd_Materials.SelectedItem.Text;
                if (txtMaterialQuantity.Text == string.Empty)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Quantity');", true);
                    return;
                }
                // A non-numeric quantity throws FormatException and is reported as "Input was not
                // in correct format".
                amount = decimal.Parse(txtMaterialQuantity.Text);

                // With no successful lookup the product ID is -1 and the click silently does
                // nothing.
                if (productid > 0)
                {
                    using (var db = new Entities1())
                    {
                        // First throws if no material has this CostID; the general catch then
                        // reports "Cant Add Material".
                        Material mat = db.Materials.First(material => material.CostID == costid);
                        // A null material cost leaves the unit cost at 0, so the line's total cost
                        // also becomes 0.
                        if (mat.Cost != null)
                        {
                            cost_per_um = (decimal)mat.Cost;
                        }
                        um = mat.UM;

                        // The standard quantity is the product's planned use of this material;
                        // with no matching Product_Materials row it stays 0, and SingleOrDefault
                        // throws if two rows match.
                        Product_Materials pm = db.Product_Materials.SingleOrDefault(material => material.ProductID == productid && material.CostID == costid);
                        if (pm != null)
                        {
                            if (pm.Quantity != null)
                            {
                                standard_quanity = (decimal)pm.Quantity;
                            }
                        }
                        // Example: a unit cost of 2.50 and an entered amount of 4 give a total
                        // cost of 10.00.
                        total_cost = cost_per_um * amount;

                        //check if table still contain' materials
                        if (table == null)
                        {
                            // The table is null after ClearFields or a lost session, so it is
                            // rebuilt before adding the row.
                            MakeDataTable();
                        }
                        // Values follow MakeDataTable's column order: MaterialID, Description, UM,
                        // UnitCost, StandardQuantity, ActualQuantity, TotalCost.
                        table.Rows.Add(costid, material_description, um, cost_per_um, standard_quanity, amount, total_cost);
                        txtMaterialQuantity.Text = "";
                        // Resets the inputs so the next material starts blank; index 0 is the
                        // first item in the dropdown.
                        dd_Materials.SelectedIndex = 0;
                        // Stored before BindData because BindData reloads the table from the
                        // session, not from the field.
                        Session["DataTable"] = table;
                        BindData();
                    }
                }
            }
            catch (FormatException ex)
            {
                Trace.Write("Error", "**FormatException  in  txtAddMaterial_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger,signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Input was not in correct format');", true);
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  txtAddMaterial_Click()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger,signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Add Material');", true);
            }

        }

        /// <summary>
        /// Rebinds MaterialsGrid from the session table, adds up the TotalCost cell of every row,
        /// and writes the sum to the grid footer and to HiddenMaterialCost.
        /// </summary>
        private void BindData()
        {
            // Reading from the session keeps the grid in step with the last stored table, so
            // callers must store their changes before calling this.
            table = (DataTable)Session["DataTable"];
            try
            {
                decimal materials_total_cost = 0.0M;
                MaterialsGrid.DataSource = table;
                MaterialsGrid.DataBind();

                // With no rows the footer and HiddenMaterialCost are left unchanged from the
                // earlier request.
                if (MaterialsGrid.Rows.Count > 0)
                {
                    for (int i = 0; i < MaterialsGrid.Rows.Count; i++)
                    {
                        // Cell 8 holds TotalCost; cells 2 to 8 map to the seven table columns in
                        // order, as the reads in btnAddNewProductionEntry_Click also show.
                        if (MaterialsGrid.Rows[i].Cells[8].Text != string.Empty)
                        {
                            materials_total_cost += decimal.Parse(MaterialsGrid.Rows[i].Cells[8].Text);
                            // The footer is rewritten on each row with the running sum, so it ends
                            // with the full total. Example: rows of 12.50 and 7.25 leave "$19.75"
                            // in the footer and 19.75 in HiddenMaterialCost.
                            MaterialsGrid.FooterRow.Cells[8].Text = "$" + materials_total_cost.ToString("F");
                        }
                    }
                    HiddenMaterialCost.Value = materials_total_cost.ToString();

                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  BindData()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Bind Data');", true);
            }
        }

        protected void dd_Materials_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fills the cost-per-hour box from the chosen employee's SalaryPerHour, so a saved header
        /// picks up the rate from txtCostPerHour.
        /// </summary>
        protected void ddEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
            decimal emp_sala = 0.0M;
            try
            {
                // Cleared first so that choosing the "0" item, or any failure below, never leaves
                // the previous employee's rate on screen.
                txtCostPerHour.Text = "";
                // The value "0" means no employee is chosen, the same test used when saving and
                // set by ClearFields.
                if (ddEmployee.SelectedValue == "0")
                {
                    return;
                }
                int empid = int.Parse(ddEmployee.SelectedValue);
                using (var db = new Entities1())
                {
                    var employee = db.EmployeeTables.FirstOrDefault(emp => emp.ID == empid);
                    // A null hourly rate is shown as 0.
                    if (employee.SalaryPerHour != null)
                    {
                        emp_sala = (decimal)employee.SalaryPerHour;
                    }
                    txtCostPerHour.Text = emp_sala.ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ddEmployee_SelectedIndexChanged()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Load Employee Salary Per Hour');", true);
            }
        }
        /// <summary>
        /// Builds an empty material table with seven untyped columns, in the order that every
        /// Rows.Add call and the grid cell reads rely on. It replaces the table field but does not
        /// store it in the session.
        /// </summary>
        private void MakeDataTable()
        {
            table = new DataTable();
            table.Columns.Add("MaterialID");
            table.Columns.Add("Description");
            table.Columns.Add("UM");
            table.Columns.Add("UnitCost");
            table.Columns.Add("StandardQuantity");
            table.Columns.Add("ActualQuantity");
            table.Columns.Add("TotalCost");
        }

        /// <summary>
        /// Resolves the typed product code to a product ID and description and stores the ID in
        /// HiddenProductID; adding materials and saving entries both need this ID to be positive.
        /// </summary>
        protected void btnLookUp_Click(object sender, EventArgs e)
        {
            int item_no = -1;
            string product_code = txtCode.Text.Trim();
            if (product_code == "" || product_code == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click LookUp');", true);
                return;
            }
            // Description and product ID are reset before the query, so a failed or discontinued
            // lookup never leaves an earlier product's ID behind.
            txtDescription.Text = "";
            HiddenProductID.Value = "-1";

            try
            {
                using (var product_db = new Entities1())
                {
                    // SingleOrDefault throws if two products share the code, and the catch then
                    // reports "Cant Get Product Details".
                    var aproduct = product_db.Products.SingleOrDefault(item => item.Code == product_code);
                    // A discontinued product is refused and the hidden ID stays -1, which blocks
                    // adding materials or saving for it.
                    if (aproduct != null && aproduct.Status == "Discontinued")
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Discontinued');", true);
                        return;
                    }
                    if (aproduct != null)
                    {
                        item_no = aproduct.ID;
                        txtDescription.Text = aproduct.Description;
                        HiddenProductID.Value = item_no.ToString();
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product does not exist');", true);
                    }

                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  DDProducts_SelectedIndexChanged()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Get Product Details');", true);
            }
        }

        /// <summary>
        /// Saves one production header for the looked-up product in a database transaction: it
        /// creates or reuses the parent ProductionEntry, fills the header from the form, adds a
        /// detail row for each grid material, increases the product's stock in the chosen
        /// warehouse, and commits only once all of that has succeeded.
        /// </summary>
        protected void btnAddNewProductionEntry_Click(object sender, EventArgs e)
        {
            int entryId = -1;
            int item_no = -1;
            string product_code = txtCode.Text.Trim();
            int edit_index = -1;
            int warehouseid = -1;
            int productionEntryId = -1;
            // Warehouse value "0" is treated as no warehouse chosen.
            if (dd_Warehouse.SelectedValue == "0")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Warehouse');", true);
                return;
            }
            if (product_code == "" || product_code == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Code and Click LookUp');", true);
                return;
            }
            if (txtNumberOfProducts.Text == string.Empty)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Quantity');", true);
                return;
            }
            // HiddenProductID is -1 until a successful lookup, so a typed code that was never
            // looked up reaches the "Product Id not available" alert.
            item_no = int.Parse(HiddenProductID.Value.ToString());
            if (item_no > 0)
            {
                using (var db = new Entities1())
                {

                    // All writes below share this transaction; any return before Commit disposes
                    // it uncommitted, so rows saved earlier in it, such as a new ProductionEntry,
                    // are not kept.
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // A non-numeric quantity throws here inside the try, so it is rolled
                            // back and reported as "Check Values Entered".
                            if (int.Parse(txtNumberOfProducts.Text) <= 0)
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Valid Quantity');", true);
                                return;
                            }
                            // Checks the product again by both code and ID, so a code edited after
                            // the lookup without a new lookup no longer matches and is refused.
                            var p = db.Products.SingleOrDefault(m => m.Code == product_code && m.ID == item_no);
                            if (p == null)
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product not valid');", true);
                                return;
                            }
                            warehouseid = int.Parse(dd_Warehouse.SelectedValue);
                            // get ProductionEntryId
                            entryId = int.Parse(HiddenEntryID.Value.ToString());
                            item_no = int.Parse(HiddenProductID.Value.ToString());
                            // HiddenEditIndex holds a ProductionEntryID chosen in btnSelect_Click,
                            // or -1 when no existing header is being edited.
                            edit_index = int.Parse(HiddenEditIndex.Value.ToString());

                            ProductionEntryHeader productheader;

                            // Three cases follow. Example: the first save on a new page has edit
                            // index -1 and entry ID -1 and creates a ProductionEntry; after commit
                            // HiddenEntryID holds its ID, so the next product saved falls into the
                            // second case and joins the same entry.
                            if (edit_index == -1 && entryId <= 0)
                            {
                                //its a new Production Entry, postback hasent occured
                                ProductionEntry entry = new ProductionEntry();
                                entry.DateOfEntry = DateTime.Now;
                                // The user who made the entry comes from the session ID that
                                // Page_Load required to be present.
                                entry.EntryMadebyEmployee = Int32.Parse(Session["CurrentUserID"].ToString());
                                entry.WarehouseID = warehouseid;

                                db.ProductionEntries.Add(entry);
                                // Saved at once so the database assigns EntryID, which the new
                                // header needs as its link to the entry.
                                db.SaveChanges();
                                productheader = new ProductionEntryHeader();
                                productheader.EntryID = entry.EntryID;
                            }
                            else if (edit_index == -1 && entryId > 0)
                            {
                                // post back occured
                                // new production entry for an entry
                                var aProductHeader = db.ProductionEntryHeaders.SingleOrDefault(i => i.EntryID == entryId && i.Code == product_code);
                                // Each product code may appear only once per entry; a second save
                                // of the same code is refused with "Added already".
                                if (aProductHeader == null)
                                {
                                    productheader = new ProductionEntryHeader();
                                    productheader.EntryID = entryId;
                                }
                                else
                                {
                                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Added already');", true);
                                    return;
                                }
                            }
                            else
                            {
                                //its an update Production Entry, check if edit_index is greater than -1
                                productheader = db.ProductionEntryHeaders.SingleOrDefault(i => i.ProductionEntryID == edit_index);
                            }
                            if (txtProductionDate.Text != "" || txtProductionDate.Text != String.Empty)
                            {
                                productheader.ProductionDate = Convert.ToDateTime(txtProductionDate.Text);
                            }
                            if (ddEmployee.SelectedValue != "0")
                            {
                                // Employee ID and display name are both copied only when an
                                // employee is chosen; otherwise any values the header already has
                                // are kept.
                                productheader.EmployeeId = int.Parse(ddEmployee.SelectedValue);
                                productheader.EmployeeName = ddEmployee.SelectedItem.Text;
                            }
                            productheader.ItemNo = item_no;
                            productheader.Description = txtDescription.Text;
                            productheader.Measure = txtMeasure.Text;
                            productheader.Weight = txtWeight.Text;
                            productheader.Code = product_code;
                            // Quantity was already checked to be a positive integer.
                            productheader.Quantity = int.Parse(txtNumberOfProducts.Text);

                            // Each cost or time box left empty is stored as 0; any other text must
                            // parse as a decimal, or the FormatException path rolls everything
                            // back.
                            if (txtActualTimeTaken.Text == "")
                            {
                                productheader.ActualTimeTaken = 0.0M;
                            }
                            else
                            { productheader.ActualTimeTaken = Decimal.Parse(txtActualTimeTaken.Text); }
                            if (txtCostPerHour.Text == "")
                            {
                                productheader.SalaryPerHour = 0.0M;
                            }
                            else
                            { productheader.SalaryPerHour = Decimal.Parse(txtCostPerHour.Text); }
                            if (txtLabourCost.Text == "")
                            {
                                productheader.LabourCost = 0.0M;
                            }
                            else
                            { productheader.LabourCost = Decimal.Parse(txtLabourCost.Text); }
                            if (txtMaterialCost.Text == "")
                            {
                                productheader.MaterialCost = 0.0M;
                            }
                            else
                            { productheader.MaterialCost = Decimal.Parse(txtMaterialCost.Text); }
                            if (txtTotalCost.Text == "")
                            {
                                productheader.TotalCost = 0.0M;
                            }
                            else
                            { productheader.TotalCost = Decimal.Parse(txtTotalCost.Text); }
                            if (txtCostPerItem.Text == "")
                            {
                                productheader.CostPerItem = 0.0M;
                            }
                            else
                            { productheader.CostPerItem = Decimal.Parse(txtCostPerItem.Text); }

                            productheader.Notes = txtNotes.Text;

                            // Only a header without an edit index is added as new, together with
                            // its material detail rows taken from the grid.
                            if (edit_index == -1)
                            {
                                db.ProductionEntryHeaders.Add(productheader);
                                //get Production Entry ID
                                productionEntryId = productheader.ProductionEntryID;
                                //insert Production Entry' materials into materials table
                                if (MaterialsGrid.Rows.Count > 0)
                                {
                                    // Each detail row is built from the rendered MaterialsGrid
                                    // cells, not from the session table, so values are read back
                                    // as the text shown in cells 2 to 8.
                                    for (int i = 0; i < MaterialsGrid.Rows.Count; i++)
                                    {
                                        ProductionEntryDetail pdetail = new ProductionEntryDetail();
                                        pdetail.ProductionEntryHeaderId = productionEntryId;
                                        pdetail.ItemNo = item_no;
                                        pdetail.Code = product_code;
                                        pdetail.MaterialId = int.Parse(MaterialsGrid.Rows[i].Cells[2].Text);
                                        pdetail.Description = MaterialsGrid.Rows[i].Cells[3].Text;
                                        pdetail.UM = MaterialsGrid.Rows[i].Cells[4].Text;
                                        pdetail.UnitCost = decimal.Parse(MaterialsGrid.Rows[i].Cells[5].Text);
                                        pdetail.StandardQuantity = decimal.Parse(MaterialsGrid.Rows[i].Cells[6].Text);
                                        pdetail.ActualQuantity = decimal.Parse(MaterialsGrid.Rows[i].Cells[7].Text);
                                        pdetail.TotalCost = Decimal.Parse(MaterialsGrid.Rows[i].Cells[8].Text);

                                        db.ProductionEntryDetails.Add(pdetail);
                                    }
                                }

                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Edit Production Entry');", true);
                            }
                            // also increase Item INVENTORY
                            var item_inStock = db.ProductInventories.SingleOrDefault(item => item.ItemNo == item_no && item.WarehouseID == warehouseid);
                            if (item_inStock != null)
                            {
                                int neworder = int.Parse(txtNumberOfProducts.Text);

                                // Produced items are added to the received quantity.
                                item_inStock.QtyReceive += neworder;

                                // In-transit stock is reduced by the produced amount when enough
                                // is in transit, otherwise set to 0. Example: 10 in transit and 4
                                // produced leaves 6; 3 in transit and 4 produced leaves 0; a null
                                // value also becomes 0.
                                if (neworder <= item_inStock.QtyInTransit && item_inStock.QtyInTransit != null)
                                {

                                    item_inStock.QtyInTransit -= neworder;
                                }
                                else { item_inStock.QtyInTransit = 0; }
                            }
                            else
                            {
                                // Without an inventory row the method returns before Commit, so
                                // the header, details and any new entry from this transaction are
                                // not kept.
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Item not in inventory');", true);
                                // dont add in inventory, UPDATE/INSERT must be together
                                return;
                            }
                            // One SaveChanges writes the header, detail rows and inventory change
                            // together before the commit.
                            db.SaveChanges();// update DB
                            entryId = productheader.EntryID;
                            // Keeping the entry ID lets later saves on this page add more products
                            // to the same ProductionEntry, since ClearFields does not reset it.
                            HiddenEntryID.Value = entryId.ToString();
                            transaction.Commit();
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Production Entry Details Saved');", true);
                            ClearFields();
                            // Refreshes EntryGrid so it lists every header now saved under this
                            // entry.
                            LoadGrid(entryId);
                        }
                        catch (FormatException ex)
                        {
                            // Rolling back undoes everything in this transaction, including a
                            // ProductionEntry saved earlier in it.
                            transaction.Rollback();
                            Trace.Write("Error", "**Format Exception  in  btnAddNewProductionEntry_Click()**", ex);
                            Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Check Values Entered');", true);
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            Trace.Write("Error", "**Exception  in  btnAddNewProductionEntry_Click()**", ex);
                            Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Add Production Entry');", true);
                        }
                    }
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Id not available,Enter Code and Click Look Up');", true);
            }
        }

        /// <summary>
        /// Points the SQL_ProductionEntry data source at the headers of one entry and rebinds
        /// EntryGrid to it.
        /// </summary>
        private void LoadGrid(int entry_number)
        {

            // Parameters are cleared first so repeated calls never pile up more than one EntryID
            // parameter.
            SQL_ProductionEntry.SelectParameters.Clear();
            // The entry number is passed as the @EntryID parameter, not joined into the SQL text.
            string newSQL = "Select * from Tbl_ProductionEntryHeader WHERE  EntryId=@EntryID";
            SQL_ProductionEntry.SelectParameters.Add("EntryID", entry_number.ToString());
            SQL_ProductionEntry.SelectCommand = newSQL;
            // The current query text is kept in view state under "currentSelectCommand".
            ViewState["currentSelectCommand"] = newSQL;
            // bind the GridView to the query
            EntryGrid.DataSourceID = "SQL_ProductionEntry";
            EntryGrid.DataBind();
        }
        /// <summary>
        /// Resets the form for the next product: text boxes are emptied, cost boxes set to "0.0",
        /// the employee set to "0", and the product and edit index hidden fields set to -1.
        /// HiddenEntryID is left as is, so the next save joins the same entry.
        /// </summary>
        private void ClearFields()
        {
            txtProductionDate.Text = "";
            txtCode.Text = "";
            txtDescription.Text = "";
            ddEmployee.SelectedValue = "0";
            txtCostPerHour.Text = "";
            txtNumberOfProducts.Text = "";
            txtActualTimeTaken.Text = "";
            txtTotalCost.Text = "0.0";
            txtCostPerItem.Text = "0.0";
            txtMeasure.Text = "";
            txtWeight.Text = "";
            txtNotes.Text = "";
            txtLabourCost.Text = "0.0";
            txtMaterialCost.Text = "0.0";
            HiddenProductID.Value = "-1";
            HiddenEditIndex.Value = "-1";

            // Nulling the table in the session makes txtAddMaterial_Click build a new empty table
            // on its next use.
            table = null;
            Session["DataTable"] = table;
            MaterialsGrid.DataSource = "";
            MaterialsGrid.DataBind();
            // Re-enables saving, which btnSelect_Click disabled while an existing header was
            // loaded.
            btnAddNewProductionEntry.Enabled = true;

        }
        protected void btnBackToProductionOrders_Click(object sender, EventArgs e)
        {
            // Passing false lets the page lifecycle finish instead of ending the response at once.
            Response.Redirect("ProductionEntries.aspx", false);
        }

        /// <summary>
        /// Removes the material row at the grid row index from the session table, then stores and
        /// rebinds it; this relies on grid rows lining up with table rows one to one.
        /// </summary>
        protected void MaterialsGrid_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            try
            {
                var row = MaterialsGrid.Rows[e.RowIndex];
                table.Rows.RemoveAt(e.RowIndex);
                Session["DataTable"] = table;
                BindData();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  MaterialsGrid_RowDeleting()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Delete Material');", true);
            }
        }

        /// <summary>
        /// Leaves edit mode and rebinds from the session table, discarding any text typed into the
        /// edit boxes.
        /// </summary>
        protected void MaterialsGrid_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            MaterialsGrid.EditIndex = -1;
            BindData();
        }

        /// <summary>
        /// Puts the clicked row into edit mode; rebinding is needed so the grid renders that row
        /// with its edit boxes.
        /// </summary>
        protected void MaterialsGrid_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            MaterialsGrid.EditIndex = e.NewEditIndex;
            BindData();
        }

        /// <summary>
        /// Applies an edited material row: stores the new actual quantity and recalculates the
        /// total cost, or takes the total cost as typed for a material described as "Other".
        /// </summary>
        protected void MaterialsGrid_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            try
            {
                decimal entered_actual_quantity = 0.0M;
                decimal total_cost = 0.0M;
                decimal entered_unit_cost = 0.0M;
                table = (DataTable)Session["DataTable"];
                // The grid row's DataItemIndex, not its position on screen, picks the matching
                // table row.
                System.Web.UI.WebControls.GridViewRow row = MaterialsGrid.Rows[e.RowIndex];
                // Cell 7 is ActualQuantity; in edit mode its first control is the edit text box.
                // An empty box is stored as 0.
                if (((System.Web.UI.WebControls.TextBox)(row.Cells[7].Controls[0])).Text != string.Empty) // actual quantity
                {
                    table.Rows[row.DataItemIndex]["ActualQuantity"] = ((System.Web.UI.WebControls.TextBox)(row.Cells[7].Controls[0])).Text;
                    entered_actual_quantity = decimal.Parse(((System.Web.UI.WebControls.TextBox)(row.Cells[7].Controls[0])).Text);
                }
                else
                {
                    table.Rows[row.DataItemIndex]["ActualQuantity"] = 0.0;
                    entered_actual_quantity = 0.0M;
                }

                int materialid = int.Parse(row.Cells[2].Text);
                // Cell 3 is the material description; only the description "Other" takes a total
                // cost typed by hand.
                if (row.Cells[3].Text != "Other")
                {
                    // Unit cost is read from cell 5's plain text, not from an edit box; an empty
                    // cell counts as 0.
                    if (row.Cells[5].Text != string.Empty) // unit cost
                    {
                        entered_unit_cost = decimal.Parse(row.Cells[5].Text);
                    }
                    else
                    {
                        entered_unit_cost = 0.0M;
                    }
                    // Example: a unit cost of 2.50 and an actual quantity of 3 give a total cost
                    // of "7.50" with the "F" format.
                    total_cost = entered_unit_cost * entered_actual_quantity;
                    table.Rows[row.DataItemIndex]["TotalCost"] = total_cost.ToString("F");
                }
                else
                {
                    // For "Other", the total cost comes from the edit box in cell 8; left empty,
                    // it is stored as 0.
                    if (((System.Web.UI.WebControls.TextBox)(row.Cells[8].Controls[0])).Text != string.Empty) // cost
                    {
                        total_cost = decimal.Parse(((System.Web.UI.WebControls.TextBox)(row.Cells[8].Controls[0])).Text);
                    }
                    table.Rows[row.DataItemIndex]["TotalCost"] = total_cost.ToString("F");
                }
                // Leaves edit mode before rebinding so the row is drawn read-only again with the
                // new total.
                MaterialsGrid.EditIndex = -1;
                Session["DataTable"] = table;
                BindData();
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  MaterialsGrid_RowUpdating()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Update Values');", true);
            }
        }
        /// <summary>
        /// Left empty: EntryGrid does not allow sorting, so nothing is sorted here.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">GridView control sorting event arguments.</param>
        protected void EntryGrid_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
        }

        /// <summary>
        /// Adds title to the visible cells within the GridView.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">GridView control row data bound event arguments.</param>
        protected void EntryGrid_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            // Add tool tip to each cell
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Each cell's tooltip is the header text of its column, so a cell in a column
                // headed "Quantity" shows "Quantity". Header and footer rows are handled the same
                // way.
                e.Row.Cells[i].ToolTip = EntryGrid.Columns[i].HeaderText;
            }
        }

        /// <summary>
        /// Loads one saved header from EntryGrid back into the form for viewing: it fills the text
        /// boxes and employee choice, rebuilds the material table from its detail rows and stores
        /// the header's ProductionEntryID in HiddenEditIndex.
        /// </summary>
        protected void btnSelect_Click(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Button btn = (System.Web.UI.WebControls.Button)sender;
            // The clicked button sits inside a grid row, so its NamingContainer is that row, and
            // its RowIndex picks the row's data key.
            System.Web.UI.WebControls.GridViewRow gr = (System.Web.UI.WebControls.GridViewRow)btn.NamingContainer;
            int productid = -1;
            // The data key is the header's ProductionEntryID; this ID, not a grid row number, is
            // stored in HiddenEditIndex.
            int index = int.Parse(EntryGrid.DataKeys[gr.RowIndex].Value.ToString());
            HiddenEditIndex.Value = index.ToString();
            btnAddNewProductionEntry.Enabled = false; // allow user to edit single entry, company policy for this system
            using (var db = new Entities1())
            {
                try
                {
                    var productHeader = db.ProductionEntryHeaders.FirstOrDefault(entryheader => entryheader.ProductionEntryID == index);
                    if (productHeader != null)
                    {
                        if (productHeader.ProductionDate != null)
                        {
                            // The "d" format writes the short date pattern of the current culture.
                            txtProductionDate.Text = productHeader.ProductionDate.Value.ToString("d");
                        }
                        else { txtProductionDate.Text = ""; }
                        // The header's product is kept so only detail rows of the same product are
                        // loaded below.
                        productid = productHeader.ItemNo;
                        txtCode.Text = productHeader.Code;
                        txtDescription.Text = productHeader.Description;
                        txtMeasure.Text = productHeader.Measure;
                        txtWeight.Text = productHeader.Weight;
                        if (productHeader.EmployeeId != null)
                        {
                            // Throws if that ID is not in the employee dropdown; the catch then
                            // reports that the entry details could not be loaded.
                            ddEmployee.SelectedValue = productHeader.EmployeeId.Value.ToString();
                        }
                        if (productHeader.SalaryPerHour != null)
                        {
                            // Missing numeric values are shown as "0.0", the same text ClearFields
                            // writes, except quantity and date, which are left empty.
                            txtCostPerHour.Text = productHeader.SalaryPerHour.Value.ToString();
                        }
                        else { txtCostPerHour.Text = "0.0"; }
                        if (productHeader.Quantity != null)
                        {
                            txtNumberOfProducts.Text = productHeader.Quantity.Value.ToString();
                        }
                        else { txtNumberOfProducts.Text = ""; }
                        if (productHeader.ActualTimeTaken != null)
                        {
                            txtActualTimeTaken.Text = productHeader.ActualTimeTaken.Value.ToString();
                        }
                        else { txtActualTimeTaken.Text = "0.0"; }
                        if (productHeader.MaterialCost != null)
                        {
                            txtMaterialCost.Text = productHeader.MaterialCost.Value.ToString();
                        }
                        else { txtMaterialCost.Text = "0.0"; }
                        if (productHeader.LabourCost != null)
                        {
                            txtLabourCost.Text = productHeader.LabourCost.Value.ToString();
                        }
                        else { txtLabourCost.Text = "0.0"; }
                        if (productHeader.TotalCost != null)
                        {
                            txtTotalCost.Text = productHeader.TotalCost.Value.ToString();
                        }
                        else { txtTotalCost.Text = "0.0"; }
                        if (productHeader.CostPerItem != null)
                        {
                            txtCostPerItem.Text = productHeader.CostPerItem.Value.ToString();
                        }
                        else { txtCostPerItem.Text = "0.0"; }
                        txtNotes.Text = productHeader.Notes;

                        // A fresh table replaces any materials already on screen before the saved
                        // detail rows are added.
                        MakeDataTable();
                        // Detail rows are matched by header ID and product number, the same two
                        // values written for each row in btnAddNewProductionEntry_Click.
                        var BOM = db.ProductionEntryDetails.Where(productdetail => productdetail.ProductionEntryHeaderId == index && productdetail.ItemNo == productid).ToList();
                        foreach (ProductionEntryDetail row in BOM)
                        {
                            table.Rows.Add(row.MaterialId, row.Description, row.UM, row.UnitCost, row.StandardQuantity, row.ActualQuantity, row.TotalCost);
                        }
                        // Stored before BindData, which reads the table from the session and also
                        // recomputes the footer total.
                        Session["DataTable"] = table;
                        BindData();
                    }
                }
                catch (Exception ex)
                {
                    Trace.Write("Error", "**Exception  in  btnSelect_Click()**", ex);
                    Elmah.ErrorSignal.FromCurrentContext().Raise(ex); //Error Logger-signal the exception
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Unable to Get Entry Details.');", true);
                }
            }
        }

        protected void btnClearFields_Click(object sender, EventArgs e)
        {
            ClearFields();
        }
    }
}
