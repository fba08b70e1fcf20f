/*
 * Sorts FileInfo objects by creation time, newest first, because the arguments are compared in
 * swapped order. Nulls go last, the reverse of the grid comparers.
 */
using System;
using System.Collections; //IComparer
using System.IO; //FileInfo

namespace brilaLio
{
	class FileInfoComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y)
		{
			if (x == null && y == null)
				return 0;

			if (x == null)
				return 1;

			if (y == null)
				return -1;

			FileInfo fileInfoX = x as FileInfo;
			FileInfo fileInfoY = y as FileInfo;
			if (fileInfoX == null || fileInfoY == null)
				throw new ArgumentException("Invalid arguments");

			return fileInfoY.CreationTime.CompareTo(fileInfoX.CreationTime);
		}
	}
}
