/*
 * Orders grid cells by the last-write time of the action clip file in each cell's Tag, earliest
 * first. Null cells sort ahead of non-null ones.
 */
using System;
using System.Collections; //IComparer
using System.IO; //FileInfo
using SourceGrid.Cells; //Cell

namespace brilaLio
{
	class ActionClipsGridRowByTimeModifiedComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y)
		{
			if (x == null && y == null)
				return 0;

			if (x == null)
				return -1;

			if (y == null)
				return 1;

			Cell xc = x as Cell;
			Cell yc = y as Cell;
			if (xc == null || yc == null)
				throw new ArgumentException("Invalid arguments");

			SellanexActionClip clipX = (SellanexActionClip) xc.Tag;
			SellanexActionClip clipY = (SellanexActionClip) yc.Tag;

			// Each Tag must be a SellanexActionClip, and its FullName is read from disk again on
			// every comparison.
			FileInfo fi1 = new FileInfo(clipX.FullName);
			FileInfo fi2 = new FileInfo(clipY.FullName);

			return fi1.LastWriteTime.CompareTo(fi2.LastWriteTime);
		}
	}
}
