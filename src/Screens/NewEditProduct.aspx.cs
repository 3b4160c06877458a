/*
 * Creates or edits a product record together with its list of materials, its cost estimates, an
 * uploaded picture and its price history. Page_Load sends anonymous users to the login page. On
 * the first request it builds an empty materials DataTable and, when the query string gives an ID
 * above zero, loads that product through LoadEdit. On later postbacks it restores the table from
 * Session["DataTable"] and carries the chosen FileUpload across postbacks in Session["ImgUpload"].
 * The materials grid handlers change the session table and call BindData, which totals line costs
 * into HiddenMaterialCost and adds HiddenLabourCost to give the estimated cost; ComputeLabourCost
 * does the same sum from the labour side. AddNewProduct checks the code, then in one transaction
 * inserts or updates the product, adds a price history row, rewrites material rows from the grid
 * and, for a new product, adds a zero inventory row per warehouse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Data.Entity;
using System.Drawing;
using System.IO;



namespace PelneTo.Screens
{
    public partial class NewEditProduct : System.Web.UI.Page
    {
        /// <summary>
        /// Materials rows shown in MaterialsGrid. Page fields start empty on every request, so this
        /// is rebuilt on the first load and restored from Session["DataTable"] on postbacks; the
        /// session copy is what carries added, edited and deleted rows between requests.
        /// </summary>
        private DataTable table;
        /// <summary>
        /// Unit cost of the material most recently looked up by ComputeMaterialCost.
        /// txtAddMaterial_Click writes it into the Price column, so ComputeMaterialCost must run
        /// before that row is added.
        /// </summary>
        private decimal? cost = 0.0M;
        /// <summary>
        /// Line total (unit cost times quantity) from the latest ComputeMaterialCost call;
        /// txtAddMaterial_Click writes it into the Cost column.
        /// </summary>
        private decimal? materialcost = 0.0M;
        /// <summary>
        /// Working total of material subtotal plus labour cost; BindData and ComputeLabourCost each
        /// recompute it before writing it to txtEstimatedCost.
        /// </summary>
        private decimal totalestimatedcost = 0.0M;
        /// <summary>
        /// Set by LoadEdit from the stored product and used there to build the picture URL.
        /// </summary>
        public string product_code = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            //check that a webuser is logged in
            if (Session["CurrentUserID"] == null)
            {
                // Passing true ends the response here, so none of the loading below runs for a
                // request without a logged-in user.
                Response.Redirect("Login.aspx", true);
            }

            if (!IsPostBack)
            {
                // Stays -1 when the query string is empty, and HiddenProductID then keeps whatever
                // value it already has.
                int passedID = -1;
                //clear the image session
                Session.Remove("ImgUpload");

                //add the datatable
                MakeDataTable();

                // Binding the empty table lets the grid render before any material is added; for
                // an existing product LoadEdit fills the table and binds it again.
                MaterialsGrid.DataSource = table;
                MaterialsGrid.DataBind();
                //check that the id has been added to the url
                if (Request.QueryString.Keys.Count > 0)
                {
                    //get the ID and Page Mode
                    passedID = Convert.ToInt32(Request.QueryString["ID"]);

                    // Later handlers read the product ID back from this hidden field with
                    // int.Parse. Convert.ToInt32 gives 0 when the query string has other keys but
                    // no ID, and that 0 is stored here; only IDs above zero load a record.
                    HiddenProductID.Value = passedID.ToString();
                    //edit record
                    if (passedID > 0)
                    {
                        LoadEdit(passedID);
                    }
                }
            }
            else
            {

                // The field is null on each new page instance, so the rows collected so far come
                // back from the session.
                table = (DataTable)Session["DataTable"];

                // A FileUpload only holds a file in the request where one was chosen, so the
                // control with its file is kept in the session. Three cases: a new file and
                // nothing kept stores it; nothing new but one kept restores it, so a later save
                // still sees the earlier picture; a new file while one is kept replaces the kept
                // one.
                if (Session["ImgUpload"] == null && ImgUpload.HasFile == true)
                {
                    Session["ImgUpload"] = ImgUpload;
                    UploadStatusLabel.Text = ImgUpload.FileName;

                }
                else if (Session["ImgUpload"] != null && ImgUpload.HasFile == false)
                {
                    ImgUpload = (FileUpload)Session["ImgUpload"];
                    UploadStatusLabel.Text = ImgUpload.FileName;
                }
                else if (ImgUpload.HasFile == true)
                {
                    Session["ImgUpload"] = ImgUpload;
                    UploadStatusLabel.Text = ImgUpload.FileName;
                }

            }

            // Written back on every request, so on the first load the fresh empty table is stored
            // and on postbacks the restored one stays available to the handlers.
            Session["DataTable"] = table;

        }


        /// <summary>
        /// Fills the form from the stored product, copies its Product_Materials rows into the
        /// table, then calls BindData to total them and LoadPriceHistoryGrid to show past prices.
        /// Any failure is logged through Elmah and reported with a browser alert rather than
        /// thrown.
        /// </summary>
        private void LoadEdit(int passedID)
        {

            try
            {
                using (var context = new Entities1())
                {
                    //Grab the Product data
                    var p = context.Products.FirstOrDefault(a => a.ID == passedID);
                    // When no product has this ID the form fields stay empty, but the materials
                    // and price history queries below still run for the ID.
                    if (p != null)
                    {
                        //Populate the Product Details data fields
                        product_code = p.Code;
                        tb_Code.Text = p.Code;
                        tb_Description.Text = p.Description;
                        txtMeasure.Text = p.Measure;
                        txtWeight.Text = p.Weight;
                        txtTimeEstimate.Text = p.EstimatedMakingTime.ToString();
                        txtLabourCharge.Text = p.LabourChargePerHour.ToString();
                        // This runs before txtEstimatedCost is filled below, so the stored
                        // EstimatedCostPrice replaces the figure ComputeLabourCost puts in that
                        // box.
                        ComputeLabourCost();
                        txtWholesalePrice.Text = p.WholeSalePrice.ToString();
                        txtRetailPrice.Text = p.RetailPrice.ToString();
                        txtConsignmentPrice.Text = p.ConsignmentPrice.ToString();
                        txtPrice1.Text = p.PriceList1.ToString();
                        txtPrice2.Text = p.PriceList2.ToString();
                        txtPrice3.Text = p.PriceList3.ToString();
                        txtEstimatedCost.Text = p.EstimatedCostPrice.ToString();
                        txtFinalCost.Text = p.FinalCostPrice.ToString();
                        txtAlertCount.Text = p.AlertCount.ToString();

                        // Status is applied only when stored; a null status leaves the drop-down
                        // on its default item.
                        if (p.Status != null)
                        {
                            DDStatus.SelectedValue = p.Status;
                        }


                        //Populate the picture data fields
                        ProductImage.ImageUrl = "/Screens/Image.aspx?PictureType=full&Code=" + product_code;
                    }

                    //Grab the Materials to the Product
                    var plist = context.Product_Materials.Where(pm => pm.ProductID == passedID).ToList();

                    //populate material table
                    //if table is not created, created the table
                    if (table == null)
                    {
                        // Page_Load has already built the table before calling this method, so
                        // this only matters when LoadEdit is reached some other way.
                        MakeDataTable();
                    }
                    foreach (var mat in plist)
                    {
                        if (table != null)
                            table.Rows.Add(mat.CostID, mat.Description, mat.UM, mat.UnitCost, mat.Quantity, mat.TotalCost);
                    }

                    // Must be stored before BindData, which reads the table back from
                    // Session["DataTable"] rather than using the field.
                    Session["DataTable"] = table;
                    BindData();
                    //cleanup
                    txtQuantity.Text = "";
                    // Resets the material picker to its first item after loading.
                    dd_Materials.SelectedIndex = 0;
                    LoadPriceHistoryGrid(passedID);
                }
            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  LoadEdit()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Load Product');", true);


            }
        }


        /// <summary>
        /// Builds a six-column untyped table, so every value is kept as text. The grid code reads
        /// these columns as cells 2 to 7 in this same order (CostID in cell 2, Cost in cell 7), so
        /// reordering or inserting columns here shifts every one of those indexes.
        /// </summary>
        private void MakeDataTable()
        {
            //holds the table for the product material record
            table = new System.Data.DataTable();
            table.Columns.Add("CostID");
            table.Columns.Add("Description");
            table.Columns.Add("UnitsMeasured");
            table.Columns.Add("Price");
            table.Columns.Add("Quantity");
            table.Columns.Add("Cost");

        }
        /// <summary>
        /// Binds all ProductPriceHistories rows whose ItemNo equals the product ID. It is called
        /// after loading and again after each save, so a newly added history row appears at once.
        /// </summary>
        private void LoadPriceHistoryGrid(int passedid)
        {
            //load all the price histories
            try
            {
                using (var context = new Entities1())
                {
                    var plist = context.ProductPriceHistories.Where(p => p.ItemNo == passedid).ToList();

                    //Populate the history grid view
                    PriceHistoryGrid.DataSource = plist;
                    PriceHistoryGrid.DataBind();
                }
            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  LoadEdit()**", x);
                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);
                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Load Product');", true);
            }
        }

        /// <summary>
        /// Leaves the page without saving; the session table and image are not cleared here.
        /// </summary>
        protected void Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Products.aspx");
        }


        /// <summary>
        /// Adds the new product Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void AddNew_Click(object sender, EventArgs e)
        {
            AddNewProduct();
        }
        /// <summary>
        /// Saves the form. The code is checked first, then one database transaction inserts or
        /// updates the product, adds a price history row with the current prices and writes the
        /// material rows taken from the grid. A new product also gets one zero inventory row per
        /// warehouse. On any exception the transaction is rolled back and an alert is shown.
        /// </summary>
        private void AddNewProduct()
        {
            int passedID = -1;


            //check that a Product Code has been entered
            if (tb_Code.Text.Length <= 0)
            {
                // An empty code stops the save before any database work.
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter valid Product Code.');", true);

                return;
            }

            //get new or existing 
            Product prod;
            //get the code and check if its valid
            string code = tb_Code.Text;

            // isValidCode returns false both for a code used by another product and when its own
            // query fails. Both alerts use the key "myalert", and ClientScript keeps only the
            // first script registered under a type and key, so when isValidCode has already shown
            // its error alert, this one is not added.
            if (!isValidCode(code))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Code already in use.');", true);
                return;

            }
            // These values are read before the transaction opens and copied onto the product
            // inside it.
            string description = tb_Description.Text;
            string measure = txtMeasure.Text;
            string weight = txtWeight.Text;
            string estimation = txtTimeEstimate.Text;

            using (var context = new Entities1())
            {

                // The transaction spans both SaveChanges calls for a new product, so the product
                // insert and its inventory, history and material rows commit or roll back
                // together.
                using (DbContextTransaction dbTran = context.Database.BeginTransaction())
                {
                    try
                    {
                        //get the passedid
                        passedID = int.Parse(HiddenProductID.Value);
                        //Get the image
                        FileUpload img = ImgUpload;
                        //Image to Byte
                        Byte[] img1 = ImageToBinary(img);
                        //Resize to thumbnail image
                        Byte[] imgthumb = ResizeImage(img1);
                        // -1 in HiddenProductID means insert; any other value loads the existing
                        // product with First, which throws when no row has that ID, and the catch
                        // below then rolls back.
                        if (passedID == -1)
                        {
                            //add new Product
                            prod = new PelneTo.Product();
                        }
                        else
                        {
                            //update current Product
                            prod = context.Products.First(i => i.ID == passedID);
                        }
                        prod.Code = code;
                        prod.Description = description;
                        prod.Measure = measure;
                        prod.Weight = weight;
                        //check for empty textbox
                        if (txtTimeEstimate.Text != string.Empty)
                            prod.EstimatedMakingTime = decimal.Parse(txtTimeEstimate.Text);
                        else
                            prod.EstimatedMakingTime = 0.0M;

                        // Like the making time above, each numeric box becomes 0 when empty and
                        // otherwise goes through decimal.Parse, which throws FormatException on
                        // text such as "12,5x"; that exception is caught below and the whole save
                        // is rolled back.
                        if (txtLabourCharge.Text != string.Empty)
                            prod.LabourChargePerHour = decimal.Parse(txtLabourCharge.Text);
                        else
                            prod.LabourChargePerHour = 0.0M;

                        if (txtEstimatedCost.Text != string.Empty)
                        {
                            prod.EstimatedCostPrice = decimal.Parse(txtEstimatedCost.Text);
                        }
                        else
                            prod.EstimatedCostPrice = 0.0M;

                        if (txtFinalCost.Text != string.Empty)
                        {
                            prod.FinalCostPrice = decimal.Parse(txtFinalCost.Text);
                        }
                        else
                            prod.FinalCostPrice = 0.0M;

                        if (txtWholesalePrice.Text != string.Empty)
                            prod.WholeSalePrice = decimal.Parse(txtWholesalePrice.Text);
                        else
                            prod.WholeSalePrice = 0.0M;

                        if (txtRetailPrice.Text != string.Empty)
                            prod.RetailPrice = decimal.Parse(txtRetailPrice.Text);
                        else
                            prod.RetailPrice = 0.0M;

                        if (txtConsignmentPrice.Text != string.Empty)
                            prod.ConsignmentPrice = decimal.Parse(txtConsignmentPrice.Text);
                        else
                            prod.ConsignmentPrice = 0.0M;

                        if (txtPrice1.Text != string.Empty)
                            prod.PriceList1 = decimal.Parse(txtPrice1.Text);
                        else
                            prod.PriceList1 = 0.0M;

                        if (txtPrice2.Text != string.Empty)
                            prod.PriceList2 = decimal.Parse(txtPrice2.Text);
                        else
                            prod.PriceList2 = 0.0M;

                        if (txtPrice3.Text != string.Empty)
                            prod.PriceList3 = decimal.Parse(txtPrice3.Text);
                        else
                            prod.PriceList3 = 0.0M;

                        // An empty alert count defaults to 2, not 0 like the price fields.
                        if (txtAlertCount.Text != string.Empty)
                        {
                            prod.AlertCount = int.Parse(txtAlertCount.Text);
                        }
                        else
                            prod.AlertCount = 2;

                        // An empty selection leaves the product's current Status unchanged on an
                        // update.
                        if (DDStatus.SelectedValue != "")
                        {
                            prod.Status = DDStatus.SelectedValue;
                        }

                        //save the image
                        if (img.HasFile)
                        {
                            // The picture fields change only when an image was posted or restored
                            // from the session; with no file, ImageToBinary returns null,
                            // ResizeImage(null) returns null, and an update keeps the stored
                            // picture and thumbnail.
                            prod.PictureName = img.FileName;
                        }
                        //save the image
                        if (img1 != null)
                        {
                            prod.Picture = img1;
                        }
                        //save the image
                        if (imgthumb != null)
                        {
                            prod.Thumbnail = imgthumb;
                        }

                        // New product: the first SaveChanges inside the transaction assigns
                        // prod.ID, which the inventory, price history and material rows below need
                        // as their item number.
                        if (passedID == -1)
                        {
                            context.Products.Add(prod);
                            //save so that the new product gets its ID
                            context.SaveChanges();

                            //add the inventory product zero quantities
                            int itemno = prod.ID;
                            // One ProductInventory row per warehouse, all quantities zero; for
                            // example three warehouses give three rows, each with the new
                            // product's ID, code and description.
                            List<Warehouse> updatelist = context.Warehouses.ToList();

                            if (updatelist != null)
                            {
                                foreach (Warehouse p in updatelist)
                                {
                                    //add new inventory 
                                    PelneTo.ProductInventory proInventory = new PelneTo.ProductInventory();
                                    proInventory.WarehouseID = p.ID;
                                    proInventory.ItemNo = itemno;
                                    proInventory.Code = prod.Code;
                                    proInventory.Description = prod.Description;
                                    //make the inventory zero by default
                                    proInventory.QtyReceive = 0;
                                    proInventory.QtyTransferIn = 0;
                                    proInventory.QtyTransferOut = 0;
                                    proInventory.QtySale = 0;
                                    proInventory.QtyAdjust = 0;
                                    proInventory.QtyInTransit = 0;
                                    proInventory.QtyReservedForSale = 0;
                                    context.ProductInventories.Add(proInventory);
                                }
                            }

                            //add the initial pricedata
                            PelneTo.ProductPriceHistory priceHistory = new PelneTo.ProductPriceHistory();
                            // DateTime.Now is the web server's local time.
                            priceHistory.Date = DateTime.Now;
                            priceHistory.ItemNo = itemno;
                            priceHistory.Code = prod.Code;
                            priceHistory.WholesalePrice = prod.WholeSalePrice;
                            priceHistory.RetailPrice = prod.RetailPrice;
                            priceHistory.ConsignmentPrice = prod.ConsignmentPrice;
                            priceHistory.PriceI = prod.PriceList1;
                            priceHistory.PriceII = prod.PriceList2;
                            priceHistory.PriceIII = prod.PriceList3;

                            context.ProductPriceHistories.Add(priceHistory);
                            // Material rows are read back from the rendered grid cells, not from
                            // the DataTable: cell 2 CostID, 3 Description, 4 unit of measure, 5
                            // unit price, 6 quantity, 7 line cost. An empty quantity cell is saved
                            // as 1.
                            if (MaterialsGrid.Rows.Count > 0)
                            {
                                //add the product materials
                                for (int m = 0; m < MaterialsGrid.Rows.Count; m++)
                                {
                                    PelneTo.Product_Materials mats = new PelneTo.Product_Materials();
                                    mats.ProductID = itemno;
                                    // int.Parse and decimal.Parse throw on cell text that is not a
                                    // number, which rolls back the whole save.
                                    mats.CostID = int.Parse(MaterialsGrid.Rows[m].Cells[2].Text);
                                    mats.Description = MaterialsGrid.Rows[m].Cells[3].Text;
                                    if (MaterialsGrid.Rows[m].Cells[6].Text != string.Empty)
                                        mats.Quantity = decimal.Parse(MaterialsGrid.Rows[m].Cells[6].Text);
                                    else
                                        mats.Quantity = 1;

                                    mats.UM = MaterialsGrid.Rows[m].Cells[4].Text;
                                    mats.UnitCost = decimal.Parse(MaterialsGrid.Rows[m].Cells[5].Text);
                                    mats.TotalCost = decimal.Parse(MaterialsGrid.Rows[m].Cells[7].Text);

                                    context.Product_Materials.Add(mats);
                                }
                            }

                        }
                        else
                        {

                            //history first
                            //add the initial pricedata
                            PelneTo.ProductPriceHistory priceHistory = new PelneTo.ProductPriceHistory();
                            priceHistory.Date = DateTime.Now;
                            priceHistory.ItemNo = passedID;
                            priceHistory.Code = prod.Code;
                            priceHistory.WholesalePrice = prod.WholeSalePrice;
                            priceHistory.RetailPrice = prod.RetailPrice;
                            priceHistory.ConsignmentPrice = prod.ConsignmentPrice;
                            priceHistory.PriceI = prod.PriceList1;
                            priceHistory.PriceII = prod.PriceList2;
                            priceHistory.PriceIII = prod.PriceList3;

                            context.ProductPriceHistories.Add(priceHistory);

                            // Existing product: stored materials are deleted and re-added from the
                            // grid only when the grid has rows. With an empty grid the stored
                            // material rows stay as they are.
                            if (MaterialsGrid.Rows.Count > 0)
                            {

                                //update by deleting all the assciated materials and reenter everything
                                var pmlist = context.Product_Materials.Where(p => p.ProductID == passedID).ToList();

                                //delete all the related materials for update
                                foreach (var m in pmlist)
                                {
                                    context.Product_Materials.Remove(m);
                                }

                                //add the product materials
                                for (int m = 0; m < MaterialsGrid.Rows.Count; m++)
                                {
                                    PelneTo.Product_Materials mats = new PelneTo.Product_Materials();
                                    mats.ProductID = passedID;
                                    mats.CostID = int.Parse(MaterialsGrid.Rows[m].Cells[2].Text);
                                    mats.Description = MaterialsGrid.Rows[m].Cells[3].Text;
                                    if (MaterialsGrid.Rows[m].Cells[6].Text != string.Empty)
                                        mats.Quantity = decimal.Parse(MaterialsGrid.Rows[m].Cells[6].Text);
                                    else
                                        mats.Quantity = 1;
                                    mats.UM = MaterialsGrid.Rows[m].Cells[4].Text;
                                    mats.UnitCost = decimal.Parse(MaterialsGrid.Rows[m].Cells[5].Text);
                                    mats.TotalCost = decimal.Parse(MaterialsGrid.Rows[m].Cells[7].Text);

                                    context.Product_Materials.Add(mats);
                                }
                            }
                        }

                        // rc is the number of rows written by this SaveChanges. A new product
                        // commits only when it is above zero, while an update commits even at
                        // zero. A transaction that is disposed without Commit is rolled back when
                        // the using block ends.
                        int rc = context.SaveChanges();

                        if (passedID == -1)
                        {
                            if (rc > 0)
                                dbTran.Commit();
                        }
                        else
                        {
                            if (rc >= 0)
                                dbTran.Commit();
                        }


                        //get the ID
                        passedID = prod.ID;
                        // After an insert prod.ID holds the generated key; storing it here means
                        // the next click on Save takes the update path instead of inserting the
                        // product again.
                        HiddenProductID.Value = passedID.ToString();

                        //load the price history
                        LoadPriceHistoryGrid(passedID);

                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Product Details Saved');", true);
                    }

                    catch (Exception x)
                    {
                        // Undoes every change in the transaction, including the product row
                        // already saved by the first SaveChanges for a new product.
                        dbTran.Rollback();
                        //trace the error
                        Trace.Write("Error", "**Exception  in  AddNewProduct()**", x);

                        //throw the error 
                        Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                        //display some data as well as the error
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant add/update a New Product');", true);
                    }
                }
            }

        }

        // --To Resize Width and Height of Image
        public Byte[] ResizeImage(byte[] image)
        {
            // Makes a 100 by 100 JPEG thumbnail by drawing the whole image into that square,
            // scaling width and height separately. For example a 400 by 200 picture is shrunk by 4
            // across and 2 down. A null input returns null.
            if (image == null)
            {
                return null;
            }

            MemoryStream myMemStream = new MemoryStream(image);
            if (myMemStream != null)
            {
                // A Bitmap built from a stream needs that stream to stay open while it is used,
                // and this one stays open for the whole block.
                using (System.Drawing.Image fullSizeImg = new System.Drawing.Bitmap(myMemStream))
                // Prepare a variable for the resized image.
                using (System.Drawing.Image newImg = new System.Drawing.Bitmap(100,100))

                // Prepare an image with the new size and set it to painting object
                using (System.Drawing.Graphics gpGraphic = System.Drawing.Graphics.FromImage(newImg))
                {
                    // Draw the original image to form the scaled image object 

                    gpGraphic.DrawImage(fullSizeImg, 0, 0, 100, 100);

                    // Memory stream to receive the byte arry
                    using (MemoryStream ms = new MemoryStream())
                    {


                        newImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        // MemoryStream.ToArray still returns the written bytes after Close, so the
                        // encoded JPEG is returned intact.
                        ms.Close();

                        return ms.ToArray();
                    }
                }
            }

            return null;
        }

        // --To Convert Image into Array of Bytes--
        public Byte[] ImageToBinary(FileUpload image)
        {
            try
            {

                // Returns null when no file was posted, so callers use null to mean "no new
                // image".
                if (image.HasFile && image.PostedFile != null)
                {
                    HttpPostedFile File = image.PostedFile;
                    Byte[] Imagebytes = new byte[File.ContentLength];

                    // Rewinds the upload stream before reading it into a buffer sized to
                    // ContentLength bytes.
                    File.InputStream.Position = 0;
                    File.InputStream.Read(Imagebytes, 0, File.ContentLength);


                    return Imagebytes;
                }
            }
            catch (Exception x)
            {

                //trace the error
                Trace.Write("Error", "**Exception  in  ImageToBinary()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Cant convert image to byte array');", true);
            }

            return null;


        }



        //method to check if product code is available to be used
        protected bool isValidCode(string code)
        {
            // Returns true when no other product row uses this code. A new product (-1) counts
            // every row with the code; an existing one excludes its own ID, so keeping its current
            // code passes. For example, editing product 7 with code "A" counts rows where Code is
            // "A" and ID is not 7, gets 0 and returns true. Any exception returns false, and the
            // finally block closes the connection on every path.
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = ConfigurationManager.AppSettings["myConnectionString"].ToString();
            SqlCommand myCommand;
            int passedID = -1;
            try
            {

                int val = 0;


                // A hidden field value that is not a number throws here and lands in the general
                // catch, which returns false.
                passedID = int.Parse(HiddenProductID.Value);

                //if new product validate that the product code does not exist
                if (passedID == -1)
                {
                    //build query
                    myCommand = new SqlCommand("SELECT count(Code) FROM Tbl_Products WHERE (Code = @Code) ");
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("@Code", code);
                }
                else
                {
                    // The code is passed as a parameter, so its text is never joined into the SQL.
                    myCommand = new SqlCommand("SELECT count(Code) FROM Tbl_Products WHERE (Code = @Code) AND (ID!=@productid) ");
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("@Code", code.ToString());
                    myCommand.Parameters.AddWithValue("@productid", passedID);

                }
                myCommand.Connection = myConnection;

                //open connection
                myConnection.Open();
                //execute command and store value
                val = int.Parse(myCommand.ExecuteScalar().ToString());



                // A count above zero means another product already uses the code.
                if (val > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }

            catch (SqlException x)
            {
                //trace the error
                Trace.Write("Error", "**SQL Exception  in  isValidCode()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Validating Product Code.');", true);
                // A database error is reported to the caller as an unusable code.
                return false;

            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  isValidCode()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error: Validating Product Code.');", true);
                return false;

            }

            finally
            {
                //finished..close connection
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }


        }



        //method for adding material to the table of materials
        protected void txtAddMaterial_Click(object sender, EventArgs e)
        {
            // Adds the selected material with the entered quantity as a new row.
            // ComputeMaterialCost fills the cost and materialcost fields that go into the row's
            // Price and Cost columns, and the unit of measure is looked up by CostID. Missing
            // selection or quantity shows an alert and stops; text that is not a number is caught
            // as FormatException.
            decimal Quantity = 0.0M;
            //check for selection
            try
            {
                int costid = 0;

                if (dd_Materials.SelectedValue == string.Empty)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select Material');", true);
                    return;
                }
                // Both the CostID and the quantity must parse before any database lookup runs.
                costid = int.Parse(dd_Materials.SelectedValue);
                if (txtQuantity.Text == string.Empty)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter Quantity');", true);
                    return;
                }
                Quantity = decimal.Parse(txtQuantity.Text);

                //get the unit of measurement tied to this material
                string Measure = "";

                // Single throws when zero or several materials share this CostID, which is
                // reported by the general catch as "Cant Add Material".
                using (var context = new Entities1())
                {
                    //calculate the material cost for the period
                    materialcost = ComputeMaterialCost(costid, Quantity);
                    //get the UM
                    Measure = context.Materials.Where(m => m.CostID == costid).Select(m => m.UM).Single();


                }


                //add a new row
                if (table == null)
                {
                    // When the table is null this branch only creates an empty table, and the row
                    // is added on the else branch.
                    MakeDataTable();
                }
                else
                {
                    //add new row
                    table.Rows.Add(dd_Materials.SelectedValue.ToString(), dd_Materials.SelectedItem.ToString(), Measure, cost.Value.ToString("F"), txtQuantity.Text, materialcost.Value.ToString("F"));
                    // Price and Cost were written with format "F", two decimals; for example a
                    // unit cost of 2.5 and quantity 4 store "2.50" and "10.00", and BindData then
                    // adds 10.00 to the footer subtotal.
                    BindData();

                    //store this table in a session
                    Session["DataTable"] = table;

                    //cleanup
                    txtQuantity.Text = "";
                    dd_Materials.SelectedIndex = 0;

                }

            }
            catch (FormatException x)
            {
                //trace the error
                Trace.Write("Error", "**FormatException  in  txtAddMaterial_Click()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Input was not in correct format');", true);


            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  txtAddMaterial_Click()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Add Material');", true);
            }
        }


        //method to compute material cost
        private decimal? ComputeMaterialCost(int id, decimal quantity1)
        {

            // Looks up the unit cost for the CostID, keeps it in the cost field, multiplies it by
            // the quantity into materialcost and returns that. A null cost gives a null result
            // through nullable arithmetic. For example a cost of 3.20 and quantity 2.5 give 8.000.
            // On any error it shows an alert and returns 0.
            try
            {

                using (var context = new Entities1())
                {
                    //calculate the material cost for the period
                    cost = context.Materials.Where(m => m.CostID == id).Select(m => m.Cost).Single();

                    // Both fields are shared with the callers: txtAddMaterial_Click reads cost and
                    // materialcost after this call.
                    materialcost = cost * quantity1;


                }

                return materialcost;

            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  ComputeMaterialCost()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Compute Material Cost');", true);

                return 0.0M;

            }
        }

        protected void MaterialsGrid_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Removes one material row. For an existing product the matching Product_Materials row is
        /// deleted and saved right away, outside the Save transaction, so the removal stands even
        /// if the form is never saved. FirstOrDefault removes at most one row when the same
        /// material appears more than once. The table row is then removed by the grid's row index,
        /// which assumes grid rows and table rows are in the same order.
        /// </summary>
        protected void MaterialsGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                //get information from the clicked row
                GridViewRow myrow = MaterialsGrid.Rows[e.RowIndex];
                //get the matrial ID we are deleting
                int costid = int.Parse(myrow.Cells[2].Text);
                //if there is a productid , then this also needs to be removed from 
                //the productmaterial table
                int passedID = int.Parse(HiddenProductID.Value);

                //if editing a record...need to remove from the product material table
                //this material's record for this product
                if (passedID > 0)
                {
                    // Only a product ID above zero has stored material rows to remove; for a new
                    // product only the table row goes.
                    using (var context = new Entities1())
                    {
                        var prod = context.Product_Materials.FirstOrDefault(i => (i.CostID == costid && i.ProductID == passedID));

                        if (prod != null)
                        {
                            context.Product_Materials.Remove(prod);
                            context.SaveChanges();
                        }

                    }
                }

                //remove from the datatable
                table.Rows.RemoveAt(e.RowIndex);

                //rebind the data
                BindData();

            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  MaterialsGrid_RowDeleting()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Delete Material');", true);
            }
        }

        /// <summary>
        /// Setting EditIndex and binding again makes that row render with text boxes for editing.
        /// </summary>
        protected void MaterialsGrid_RowEditing(object sender, GridViewEditEventArgs e)
        {

            MaterialsGrid.EditIndex = e.NewEditIndex;
            BindData();
        }

        /// <summary>
        /// Saves an edited grid row into the session table. In edit mode the quantity and cost
        /// cells each hold a TextBox as their first control. An empty quantity is stored as 0. For
        /// any material other than "Other" the cost is recomputed from the stored unit cost, for
        /// example quantity "3" at 1.50 gives "4.50". For "Other" the typed cost is used as it is,
        /// and an empty box gives "0.00".
        /// </summary>
        protected void MaterialsGrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                //update the correct row in the table
                //calculate new material cost 
                //recompute estimated cost

                decimal quantity1 = 0.0M;
                decimal? tempmatcost = 0.0M;
                int costid = 0;
                // Reads the table straight from the session; BindData later reloads the same
                // session entry.
                DataTable dt = (DataTable)Session["DataTable"];

                //get the correct row
                GridViewRow myrow = MaterialsGrid.Rows[e.RowIndex];

                // DataItemIndex is the row's position in the bound table, used so the change lands
                // on the matching DataTable row.
                if (((TextBox)myrow.Cells[6].Controls[0]).Text != string.Empty)
                {
                    //update the new quantity
                    dt.Rows[myrow.DataItemIndex]["Quantity"] = ((TextBox)myrow.Cells[6].Controls[0]).Text;

                }
                else
                {
                    //update the new quantity
                    dt.Rows[myrow.DataItemIndex]["Quantity"] = 0.0;

                }
                //get the material id from the row
                costid = int.Parse(myrow.Cells[2].Text);
                // The row's description decides whether the cost is computed or typed in directly.
                if (myrow.Cells[3].Text != "Other")
                {
                     
                    if (((TextBox)myrow.Cells[6].Controls[0]).Text != string.Empty)
                        quantity1 = decimal.Parse(((TextBox)myrow.Cells[6].Controls[0]).Text);
                    tempmatcost = ComputeMaterialCost(costid, quantity1);
                    dt.Rows[myrow.DataItemIndex]["Cost"] = tempmatcost.Value.ToString("F");
                }
                else //user updated the cost directly
                {
                    
                    // tempmatcost starts at 0, so an empty cost box stores "0.00".
                    if (((TextBox)myrow.Cells[7].Controls[0]).Text != string.Empty)
                        tempmatcost = decimal.Parse(((TextBox)myrow.Cells[7].Controls[0]).Text);
                    dt.Rows[myrow.DataItemIndex]["Cost"] = tempmatcost.Value.ToString("F");
                }


                // Leaving edit mode before binding makes the row render read-only with its new
                // values.
                MaterialsGrid.EditIndex = -1;
               
                BindData();
            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  MaterialsGrid_RowUpdating()**", x);
                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);
                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Update Values');", true);
            }
        }

        /// <summary>
        /// Leaves edit mode without touching the table, so the typed values are dropped.
        /// </summary>
        protected void MaterialsGrid_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            MaterialsGrid.EditIndex = -1;
            BindData();
        }

        /// <summary>
        /// Reloads the table from the session, binds the grid, and sums the Cost cells into the
        /// footer and HiddenMaterialCost. It then adds HiddenLabourCost to get the estimated cost.
        /// For example line costs of 10.00 and 4.50 with labour 20.00 give a footer of $14.50,
        /// HiddenMaterialCost 14.50 and an estimate of 34.50. Any failure, such as a cell or hidden
        /// value that is not a number, is caught and reported with an alert.
        /// </summary>
        private void BindData()
        {
            //method to bind the data and materialgrid
            try
            {
                decimal matcost = 0.0M;
                int passedID = -1;
                // HiddenProductID decides below whether labour is recomputed and whether the
                // estimate box is written.
                passedID = int.Parse(HiddenProductID.Value);
                table = (DataTable)Session["DataTable"];

                decimal subtotal = 0.0M;
                decimal matsubtotal = 0.0M;
                //attach to grid data
                MaterialsGrid.DataSource = table;
                MaterialsGrid.DataBind();

                //add to footer
                if (MaterialsGrid.Rows.Count > 0)
                {
                    // Sums the rendered cost cells, not the DataTable, so the total matches what
                    // the grid shows.
                    for (int i = 0; i < MaterialsGrid.Rows.Count; i++)
                    {
                        if (MaterialsGrid.Rows[i].Cells[7].Text != string.Empty)
                        {
                            subtotal += decimal.Parse(MaterialsGrid.Rows[i].Cells[7].Text);
                            // The footer is rewritten on each step, so it ends up holding the
                            // final subtotal.
                            MaterialsGrid.FooterRow.Cells[7].Text = "$" + subtotal.ToString("F");
                            matsubtotal = subtotal;
                        }

                    }
                    // Stored before ComputeLabourCost runs, because that method reads
                    // HiddenMaterialCost to build the estimate.
                    HiddenMaterialCost.Value = matsubtotal.ToString();
                    //recompute the labour and estimated cost
                    //only called if this is an existing record
                    if (passedID > 0)
                    {
                        // For an existing product ComputeLabourCost refreshes HiddenLabourCost and
                        // writes txtEstimatedCost itself, but only when both labour boxes have
                        // values.
                        ComputeLabourCost();
                    }

                    // HiddenLabourCost must hold a number here; an empty value throws and the
                    // catch below shows "Cant Bind Data".
                    matcost = decimal.Parse(HiddenLabourCost.Value);
                    totalestimatedcost = matsubtotal + matcost;


                    //update the product txtestocst
                    if (passedID == -1)
                    {
                        //for a new record...make sure to set the estimated cost
                        txtEstimatedCost.Text = totalestimatedcost.ToString("F");
                    }

                }
                else
                {
                    // With no material rows the estimate is the labour cost alone.
                    matsubtotal = 0.0M;
                    // This branch always overwrites txtEstimatedCost, for new and existing
                    // products alike.
                    HiddenMaterialCost.Value = matsubtotal.ToString();
                    matcost = decimal.Parse(HiddenLabourCost.Value);
                    totalestimatedcost = matsubtotal + matcost;

                    //update the product txtestocst
                    txtEstimatedCost.Text = totalestimatedcost.ToString("F");
                }
            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  BindData()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Bind Data');", true);
            }



        }

        /// <summary>
        /// Recomputes labour cost when the hourly charge changes, then moves focus to the quantity
        /// box.
        /// </summary>
        protected void txtLabourCharge_TextChanged(object sender, EventArgs e)
        {
            //check if textbox is empty

            if (txtLabourCharge.Text == string.Empty)
            {
                // An empty charge becomes "0.0" so the check in ComputeLabourCost passes and the
                // labour cost shows as $0.00 instead of keeping the old figure.
                txtLabourCharge.Text = "0.0";

            }

            ComputeLabourCost();

            //set the focus 
            txtQuantity.Focus();


        }


        /// <summary>
        /// Labour cost is the hourly charge times the estimated hours; for example 12.50 times 3
        /// gives 37.50. That shows as "$37.50", the estimate becomes HiddenMaterialCost plus 37.50,
        /// and HiddenLabourCost becomes "37.50" for BindData to use later. When either box is empty
        /// nothing is updated and HiddenLabourCost keeps its earlier value.
        /// </summary>
        private void ComputeLabourCost()
        {
            //check if labour charge has been entered
            decimal cost = 0.0M;
            decimal hmatcost = 0.0M;

            try
            {

                // The material subtotal is parsed first; a value that is not a number throws
                // before any field changes.
                hmatcost = decimal.Parse(HiddenMaterialCost.Value);
                //calculate for the labour charge if both txtlpercharge and txt estimate have values
                if (txtLabourCharge.Text != string.Empty && txtTimeEstimate.Text != string.Empty)
                {
                    // decimal.Parse throws on text that is not a number, and the catch then leaves
                    // the labour label, estimate and hidden value as they were.
                    cost = decimal.Parse(txtLabourCharge.Text) * decimal.Parse(txtTimeEstimate.Text);

                    //update the label cost
                    LblLabourCostValue.Text = "$" + cost.ToString("F");

                    //set the total estimated cost
                    totalestimatedcost = hmatcost + cost;

                    //update the product txtestocst
                    txtEstimatedCost.Text = totalestimatedcost.ToString("F");

                    // Written last, so a failure earlier in this block leaves the previous labour
                    // cost in place.
                    HiddenLabourCost.Value = cost.ToString("F");
                }

            }
            catch (Exception x)
            {
                //trace the error
                Trace.Write("Error", "**Exception  in  ComputeLabourCost()**", x);

                //throw the error 
                Elmah.ErrorSignal.FromCurrentContext().Raise(x);

                //display some data as well as the error
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Cant Compute Labour Cost');", true);
            }


        }

        /// <summary>
        /// Recomputes labour cost when the estimated hours change, then moves focus to the hourly
        /// charge box.
        /// </summary>
        protected void txtTimeEstimate_TextChanged(object sender, EventArgs e)
        {
            //check if textbox is empty

            if (txtTimeEstimate.Text == string.Empty)
            {
                // Same as for the hourly charge: an empty value becomes "0.0" so labour cost is
                // recomputed as zero.
                txtTimeEstimate.Text = "0.0";
            }

            ComputeLabourCost();

            //set the focus 
            txtLabourCharge.Focus();
        }

        /// <summary>
        /// Goes to the landing page without saving.
        /// </summary>
        protected void toLanding_Click(object sender, EventArgs e)
        {
            Response.Redirect("Landing.aspx");
        }
    }
}
