using System;
using System.Collections; //IComparer
using SourceGrid.Cells; //Cell

namespace brilaLio
{
	class ActionClipsGridRowByNameComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y)
		{
			if (x == null && y == null)
				return 0;

			// Unlike FileInfoComparer, nulls sort first here.
			if (x == null)
				return -1;

			if (y == null)
				return 1;

			Cell xc = x as Cell;
			Cell yc = y as Cell;
			if (xc == null || yc == null)
				throw new ArgumentException("Invalid arguments");

			// Each cell's Tag must hold a SellanexActionClip, or the cast throws. Names compare
			// culture-sensitively.
			SellanexActionClip clipX = (SellanexActionClip) xc.Tag;
			SellanexActionClip clipY = (SellanexActionClip) yc.Tag;

			return clipX.Name.CompareTo(clipY.Name);
		}
	}
}
