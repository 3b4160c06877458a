/*
 * Streams a product picture stored in the database back to the browser as a JPEG response.
 * Page_Load takes the Code and PictureType query values and passes them to ShowImage. ShowImage
 * reads the Thumbnail or Picture column of the matching product row and returns its raw bytes.
 * Page_Load then writes those bytes straight to the output stream. Errors in either step are
 * traced and raised to Elmah.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using System.Drawing.Imaging;
using System.Drawing;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public class Image : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Anything already queued is wiped so the body holds only the image bytes, and
                // buffering is turned off so the write goes out as it is made.
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.Buffer = false;

                string code = "";
                string imgtype = "";

                if (Request.QueryString["Code"] != null)
                {
                    code = Request.QueryString["Code"];
                }

                if (Request.QueryString["PictureType"] != null)
                {
                    imgtype = Request.QueryString["PictureType"];
                }

                // A missing query value stays empty, and an absent PictureType selects the full
                // Picture column.
                byte[] img = ShowImage(code, imgtype);

                // When no bytes come back nothing is written, so the browser gets an empty
                // response rather than an error.
                if (img != null)
                {
                    Response.ContentType = "image/jpeg";

                    Response.OutputStream.Write(img, 0, img.Length);
                    Response.Flush();
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  Page_Load()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Cant Load Image');", true);
            }
        }

        public byte[] ShowImage(string product_code,string img_type)
        {
            try
            {
                string sqltext = "";
                string Conn = System.Configuration.ConfigurationManager.AppSettings["myConnectionString"].ToString();

                // Only the exact text Thumbnail selects the Thumbnail column; any other value,
                // including empty, reads Picture.
                if (img_type == "Thumbnail")
                {
                    sqltext = "SELECT Thumbnail FROM Tbl_Products WHERE Code = @code";
                }
                else
                {
                    sqltext = "SELECT Picture FROM Tbl_Products WHERE Code = @code";
                }

                using (SqlConnection myconn = new SqlConnection(Conn))
                {
                    using (SqlCommand mycom = new SqlCommand(sqltext, myconn))
                    {

                        myconn.Open();
                        mycom.CommandType = CommandType.Text;

                        mycom.Parameters.AddWithValue("@code", product_code);

                        using (SqlDataReader reader = mycom.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // A NULL image column gives null, the same result as no matching
                                // row.
                                if (reader[0] == System.DBNull.Value)
                                {
                                    return null;
                                }
                                else
                                {
                                    return (byte[])reader[0];
                                }

                            }

                            return null;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Database or configuration failures are logged and turned into a null result,
                // which Page_Load treats as a missing image.
                Trace.Write("Error", "**Exception  in  ShowImage()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                return null;
            }
        }

    }
}
