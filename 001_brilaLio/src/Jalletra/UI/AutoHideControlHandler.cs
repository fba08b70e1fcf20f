/*
 * Raises Hide when the mouse stays outside a control for a set delay: a 100 ms timer polls the
 * cursor, and a second timer times the delay.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Jalletra.UI
{
	public class AutoHideControlHandler
	{
		Control _control;
		Timer _timer;
		int _delay = 1000;

		public event AutoHideHandler Hide;

		public int Delay
		{
			set
			{
				// Zero or negative values are ignored, keeping the previous delay.
				if(value > 0)
				{
					_delay = value;
					_delayTimer.Interval = value;
				}
			}
		}

		Timer _delayTimer;

		public AutoHideControlHandler(Control control)
		{
			this._control = control;
			_timer = new Timer();
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(_timer_Tick);

			_delayTimer = new Timer();
			_delayTimer.Interval = _delay;
			_delayTimer.Tick += new EventHandler(_delayTimer_Tick);
		}

		void _timer_Tick(object sender, EventArgs e)
		{
			if(_control.Visible && _control.Parent != null)
			{
				Point p = _control.PointToClient(Control.MousePosition);
				// Leaving the client area starts the countdown; coming back inside stops it.
				if(!_control.ClientRectangle.Contains(p))
				{
					_delayTimer.Start();
				}
				else
				{
					_delayTimer.Stop();
				}
			}
		}

		void _delayTimer_Tick(object sender, EventArgs e)
		{
			OnHide();
		}

		protected virtual void OnHide()
		{
			// Stopping both timers first makes Hide fire only once; Start must be called again to
			// resume watching.
			Stop();
			if(Hide != null)
			{
				 Hide(this);
			}
		}

		public void Start()
		{
			_timer.Start();
		}

		public void Stop()
		{
			_timer.Stop();
			_delayTimer.Stop();
		}
	}
}
