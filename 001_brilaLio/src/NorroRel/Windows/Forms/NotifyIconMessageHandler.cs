/*
 * Runs an off-screen window that receives the shell's notification-area callbacks for one
 * NotifyIcon and turns them into that icon's mouse, click, double-click and balloon events. The
 * constructor creates and shows the window so that it has a handle for messages to reach. WndProc
 * then reads each callback's LParam, which carries the original mouse or balloon message, and
 * calls the matching On method on the icon. When Explorer broadcasts the registered TaskbarCreated
 * message, the icon is flagged and asked to update itself. Dispose posts a close message and
 * destroys the handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorroRel.Windows.Forms
{
	internal class NotifyIconMessageHandler : Form, IDisposable
	{
		#region Constructors

		internal NotifyIconMessageHandler(NotifyIcon notifyIcon)
		{
			// The static initializer has normally registered the message already. This registers
			// it again only if the field is still zero, which is what RegisterWindowMessage
			// returns on failure.
			if(NotifyIconMessageHandler.WM_TASKBARCREATED == 0)
			{
				WM_TASKBARCREATED = Win32.RegisterWindowMessage("TaskbarCreated");
			}

			this.StartPosition = FormStartPosition.Manual;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;

			// The 25x25 tool window, which never appears in the taskbar, is placed at (5000,
			// 5000), beyond the visible area of most desktops, yet it remains a real, shown
			// top-level window.
			this.Size = new System.Drawing.Size(25,25);
			this.ShowInTaskbar = false;

			this.Location = new System.Drawing.Point(5000, 5000);
			this.Visible = true;

			this.notifyIcon = notifyIcon;

			// Showing the form creates its window handle; without a handle the shell has nowhere
			// to deliver callback messages.
			base.Show();
		}
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Hides the inherited Dispose so that disposal goes through the overload below, and then
        /// suppresses the finalizer.
        /// </summary>
        public new void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Posting WM_CLOSE only queues the close for the message loop, while DestroyHandle
		/// releases the window at once. The IsDisposed check skips all of this once the form
		/// reports itself disposed. When disposing is false, as it is from the finalizer, nothing
		/// is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!this.IsDisposed)
			{
				if(disposing)
				{
					// get rid of managed resources
					Win32.PostMessage(this.Handle, (int)Win32.WM.CLOSE, IntPtr.Zero, IntPtr.Zero);
					this.DestroyHandle();
				}
			}
		}

		// Use C# destructor syntax for finalization code.
		~NotifyIconMessageHandler()      
		{
			// Simply call Dispose(false).
			Dispose (false);
		}

		#endregion

		#region 

		protected override void WndProc(ref Message m)
		{
			switch((uint)m.Msg)
			{
                // Callback messages carry the original mouse or balloon notification in LParam.
                // They are consumed here and never reach base.WndProc.
                case Win32.WM.NOTIFYICONCALLBACK:
                    int callbackMessage = m.LParam.ToInt32();
                    switch((uint)callbackMessage)
                    {
                        case Win32.WM.MOUSEMOVE:
                            // Coordinates come from Control.MousePosition, which gives the
                            // cursor's screen position when the message is handled, not a point
                            // taken from the message.
                            notifyIcon.OnMouseMove(new MouseEventArgs(MouseButtons.None, 2, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.RBUTTONDOWN:
                            notifyIcon.OnMouseDown(new MouseEventArgs(MouseButtons.Right, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        // A button release raises MouseUp and then Click, so every up event also
                        // produces a click. A double-click raises only DoubleClick, with a count
                        // of 2.
                        case Win32.WM.RBUTTONUP:
                            notifyIcon.OnMouseUp(new MouseEventArgs(MouseButtons.Right, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            notifyIcon.OnClick(new MouseEventArgs(MouseButtons.Right, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.RBUTTONDBLCLK:
                            notifyIcon.OnDoubleClick(new MouseEventArgs(MouseButtons.Right, 2, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.MBUTTONDOWN:
                            notifyIcon.OnMouseDown(new MouseEventArgs(MouseButtons.Middle, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.MBUTTONUP:
                            notifyIcon.OnMouseUp(new MouseEventArgs(MouseButtons.Middle, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            notifyIcon.OnClick(new MouseEventArgs(MouseButtons.Middle, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.MBUTTONDBLCLK:
                            notifyIcon.OnDoubleClick(new MouseEventArgs(MouseButtons.Middle, 2, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.LBUTTONDOWN:
                            notifyIcon.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.LBUTTONUP:
                            notifyIcon.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            notifyIcon.OnClick(new MouseEventArgs(MouseButtons.Left, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case Win32.WM.LBUTTONDBLCLK:
                            notifyIcon.OnDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        // Balloon notifications arrive through the same callback and are forwarded
                        // as plain EventArgs.
                        case Win32.NIN.BALLOONSHOW:
                            notifyIcon.OnBalloonShow(new System.EventArgs());
                            break;
                        case Win32.NIN.BALLOONTIMEOUT:
                            notifyIcon.OnBalloonTimeout(new System.EventArgs());
                            break;
                        case Win32.NIN.BALLOONUSERCLICK:
                            notifyIcon.OnBalloonClick(new System.EventArgs());
                            break;
                    }
                    break;

                default:
					// The TaskbarCreated id is known only at run time, so it cannot be a case
					// label and is tested here instead. After the taskbar is recreated, the icon
					// is marked and updated so that it can be shown again. Every message in this
					// branch, including this one, still goes to the base form.
					if(m.Msg == NotifyIconMessageHandler.WM_TASKBARCREATED)
					{
						notifyIcon.TaskbarCreated = true;
						notifyIcon.UpdateIcon();
					}
					base.WndProc(ref m);
					break;
			}
		}

		#endregion

		#region Class Members

		/// <summary>
		/// The icon whose events this window raises; it is set once, in the constructor.
		/// </summary>
		private NotifyIcon notifyIcon;

		/// <summary>
		/// The registered id of the TaskbarCreated broadcast. RegisterWindowMessage returns the
		/// same value for the same string in every process of the session.
		/// </summary>
		private static uint WM_TASKBARCREATED = Win32.RegisterWindowMessage("TaskbarCreated");

		#endregion
	}
}
