/*
 * Reacts to a thread exception. If the network is available it first starts a background upload of
 * the error, without waiting for it. It then shows an Abort/Retry/Ignore dialog, and on Abort it
 * saves the main window and exits. If anything in that path throws, it shows a fatal error box and
 * then always saves and exits.
 */
using System;
using System.Globalization; //CultureInfo
using System.Threading; //EventArgs
using System.Windows.Forms; //Form, DialogResult

namespace brilaLio
{
	class ThreadExceptionHandler
	{
		public void Application_ThreadException(object sender, ThreadExceptionEventArgs e)           
		{
			try
			{
				//Sends the error log to the server.
				SendExceptionToServer(e.Exception);

				//Exits the program when the user clicks Abort.               
				DialogResult result = ShowThreadExceptionDialog(e.Exception);
				// Retry and Ignore both just return, leaving the application running.
				if (result == DialogResult.Abort)
				{
					if (Global.MainWindow != null)
						Global.MainWindow.Save();
					Application.Exit();
				}
			}
			catch
			{
				try
				{
					MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				finally
				{
					if (Global.MainWindow != null)
						Global.MainWindow.Save();
					Application.Exit();
				}
			}
		}

		private DialogResult ShowThreadExceptionDialog(Exception ex)
		{
			string errorMessage = "Unhandled Exception:\r\n" + ex.Message;
			return MessageBox.Show(errorMessage, "Application Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
		}

		private void SendExceptionToServer(Exception ex)
		{
			if (!NetworkStatus.IsAvailable)
				return;

			ErrorLogSender sender = new ErrorLogSender(ex);

			Thread t = new Thread(new ThreadStart(sender.SendLog));
			// The sending thread uses the en-US culture whatever the user's locale.
			t.CurrentCulture = new CultureInfo("en-US");
			t.Start();
		}
	}
}
