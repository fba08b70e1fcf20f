using System;
using System.Net;
using System.Windows.Forms;

namespace brilaLio
{
    class ErrorLogSender
    {
        private Exception ex;        
 
        public ErrorLogSender(Exception ex)
        {
            this.ex = ex;
        }

        public void SendLog()
        {
            string userLine = "User: " + System.Environment.UserName + "\r\n";
            string osLine = "OS: " + System.Environment.OSVersion.VersionString + "\r\n";
            // ToString(3) keeps three parts, e.g. 2.1.4.
            string productLine = "Product: brilaLio Express " + Global.CurrentLocalVersion.ToString(3) + "\r\n";
            string errorLog = ex.ToString();

            Uri uri = new Uri("https://www.reports.example/ErrorLogs/ErrorLogHandler.aspx");
            WebClient wc = new WebClient();
            // Sends asynchronously over TLS and returns at once; the completion handler only
            // disposes the client, so the outcome is not seen here.
            wc.UploadStringCompleted += (sender, e) => wc.Dispose();
            wc.UploadStringAsync(uri, userLine + osLine + productLine + errorLog);
        }

       
    }
}
