/*
 * Carries the previous and new DirectionStyle of a style change; the parameterless constructor
 * leaves both at their defaults until set.
 */
using System;

namespace Jalletra.UI
{
	public class ChangeStyleEventArgs: EventArgs
	{
		private DirectionStyle oldStyle, newStyle;

		public ChangeStyleEventArgs()
		{
		}

		public ChangeStyleEventArgs(DirectionStyle oldStyle, DirectionStyle newStyle)
		{
			this.oldStyle = oldStyle;
			this.newStyle = newStyle;
		}

		public DirectionStyle Old
		{
			get { return oldStyle; }
			set { oldStyle = value; }
		}

		public DirectionStyle New
		{
			get { return newStyle; }
			set { newStyle = value; }
		}
	}
}
