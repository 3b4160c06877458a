// Stands in for ELMAH's ErrorSignal: Raise(ex) logs the error with its time and request
// to App_Data/errors.log under the web root, one entry per error.
using System;
using System.IO;
using System.Web;

namespace Elmah
{
    public sealed class ErrorSignal
    {
        private readonly HttpContext context;

        private ErrorSignal(HttpContext context)
        {
            this.context = context;
        }

        public static ErrorSignal FromCurrentContext()
        {
            return new ErrorSignal(HttpContext.Current);
        }

        public void Raise(Exception e)
        {
            string request = context == null ? "(no request)" : context.Request.HttpMethod + " " + context.Request.RawUrl;
            string folder = context == null ? AppDomain.CurrentDomain.BaseDirectory : context.Server.MapPath("~/App_Data");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "errors.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + request + Environment.NewLine + e + Environment.NewLine + Environment.NewLine);
        }
    }
}
