/*
 * Extends the WinForms text box with balloon tips, shown by sending EM_SHOWBALLOONTIP to the edit
 * control's own window. The two shorter ShowBalloon overloads fill in an empty title and no icon
 * and then call the three-argument version. That version checks the OS, fills an EDITBALLOONTIP
 * and sends it synchronously.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NorroRel.Windows.Forms
{
	public class TextBox : System.Windows.Forms.TextBox, IShowBalloon
	{
		private const int ECM_FIRST = 0x1500;
		/// <summary>
		/// ECM_FIRST + 3 gives 0x1503, the edit-control message that shows a balloon tip.
		/// </summary>
		private const int EM_SHOWBALLOONTIP = ECM_FIRST + 3;

		/// <summary>
		/// The Unicode layout matches the wide-character native structure, and both strings are
		/// passed as pointers to wide strings.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct EDITBALLOONTIP
		{
			public int Size;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string Title;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string Message;
			public int Icon;
		}

		[DllImport("user32.dll")]
		private static extern bool SendMessage(HandleRef hWnd,
			uint msg, IntPtr wParam, ref EDITBALLOONTIP tip);

		public TextBox()
		{
		}

		public TextBox(System.ComponentModel.IContainer container)
			: this()
		{
			// Adds the control to the container so that its lifetime follows the container's; a
			// null container throws.
			container.Add(this);	
		}


		#region IShowBalloon Members

		public void ShowBalloon(string message)
		{
			ShowBalloon(message, string.Empty, BalloonIcon.None);
		}

		public void ShowBalloon(string message, string title)
		{
			ShowBalloon(message, title, BalloonIcon.None);
		}

		public void ShowBalloon(string message, string title, BalloonIcon balloonIcon)
		{
			Version osVersion = System.Environment.OSVersion.Version;
			// Balloon tips need Windows 5.1 or later. On older systems, and off Windows (no
			// user32), the call does nothing and no error is reported.
			if(Environment.OSVersion.Platform == PlatformID.Win32NT && (osVersion.Major > 5 || (osVersion.Major == 5 && osVersion.Minor >= 1)))
			{
				EDITBALLOONTIP balloonTip;

				// Size must hold the structure's byte size, which the control reads before it uses
				// the other fields.
				balloonTip.Size = Marshal.SizeOf(typeof(EDITBALLOONTIP));
				balloonTip.Message = message;
				balloonTip.Title = title;
				balloonTip.Icon = (int)balloonIcon;

				// Reading Handle creates the control's window if it does not exist yet, and
				// SendMessage returns only after the edit control has processed the message.
				bool retVal = SendMessage(new HandleRef(this, Handle),
					EM_SHOWBALLOONTIP, IntPtr.Zero, ref balloonTip);

				// A false result only writes the last Win32 error code to the trace output;
				// nothing is thrown to the caller.
				if(!retVal)
				{
					IntPtr lastError = Win32.GetLastError();
					Trace.WriteLine(string.Format("ShowBalloon Error Code: {0}", lastError));
				}
			}
		}

		#endregion
	}
}
