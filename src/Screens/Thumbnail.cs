/*
 * Serves a product's full picture scaled to a 100 by 100 JPEG. Page_Load reads the Code query
 * value, and ShowImage fetches the matching product's Picture bytes. ResizeImage then decodes
 * those bytes and redraws them at the fixed size, and Page_Load writes the result to the response.
 * A missing row, a NULL picture or a database error each become null, which leaves the response
 * empty.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Data.SqlClient;

namespace PelneTo.Screens
{
    public class Thumbnail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Anything already queued in the response is cleared so only the JPEG bytes are
                // sent.
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.Buffer = false;

                string code = "";

                if (Request.QueryString["Code"] != null)
                {
                    code = Request.QueryString["Code"];
                }

                // ShowImage returns null when it finds no picture, and ResizeImage passes null
                // through, so nothing is written in that case.
                byte[] img = ResizeImage(ShowImage(code));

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

        /// <summary>
        /// Decodes the bytes into a bitmap and draws it onto a 100 by 100 canvas, stretching it
        /// without keeping the aspect ratio, so a 400 by 200 picture also becomes 100 by 100. Bytes
        /// that are not a readable image throw from the Bitmap constructor into Page_Load's catch.
        /// </summary>
        public byte[] ResizeImage(byte[] image)
        {
            MemoryStream ms = image == null ? null : new MemoryStream(image);

            if (ms != null)
            {
                using (System.Drawing.Bitmap original = new System.Drawing.Bitmap(ms))
                using (System.Drawing.Bitmap resized = new System.Drawing.Bitmap(100, 100))
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(resized))
                {
                    graphics.DrawImage(original, 0, 0, 100, 100);
                    using (System.IO.MemoryStream result = new System.IO.MemoryStream())
                    {
                        resized.Save(result, ImageFormat.Jpeg);
                        // MemoryStream.ToArray still returns the contents after Close, so closing
                        // first loses no data.
                        result.Close();
                        return result.ToArray();
                    }
                }
            }
            return null;

        }


        public byte[] ShowImage(string product_code)
        {
            try
            {
                string sqltext = "SELECT Picture FROM Tbl_Products WHERE Code = @code";

                string Conn = System.Configuration.ConfigurationManager.AppSettings["myConnectionString"].ToString();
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
                                // The as cast turns a NULL column, read as DBNull, into null
                                // instead of throwing.
                                return reader["Picture"] as byte[];
                            }

                            return null;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Write("Error", "**Exception  in  ShowImage()**", ex);
                Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
                return null;
            }
        }
    }
}
