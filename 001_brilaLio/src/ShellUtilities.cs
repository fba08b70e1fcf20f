using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace brilaLio {

	/// <summary>
	/// Provides methods to access utility features provided by the shell.
	/// </summary>
	public static class ShellUtilities {

		#region Native Win32 API declarations

		[DllImport("shell32.dll", EntryPoint = "SHGetFileInfo", CharSet = CharSet.Auto)]
		private static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, out SHFILEINFO psfi, int cbFileInfo, int uFlags);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		#endregion

		#region Constants

		private const int SHGFI_ICON = 0x100;
		private const int SHGFI_TYPENAME = 0x400;
		private const int SHGFI_LARGEICON = 0x0; // Large icon
		private const int SHGFI_SMALLICON = 0x1; // Small icon
		private const int MAX_PATH = 260;

		#endregion
		
		#region Structures

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct SHFILEINFO {
			public IntPtr hIcon;
			public int iIcon;
			public int dwAttributes;

			/// <summary>
			/// The native struct has fixed inline character arrays, 260 here and 80 below, and
			/// these sizes must match for the layout to line up.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
			public string szDisplayName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		};

		#endregion

		public static string GetFileType(string path) {
			// Mono has no shell32: the type name is made as Windows makes it for an unregistered
			// extension, e.g. "PNG File".
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return (System.IO.Path.GetExtension(path).TrimStart('.').ToUpperInvariant() + " File").TrimStart();
			int flags = SHGFI_TYPENAME;
			SHFILEINFO shellFileInfo ;
			IntPtr hFileInfo = SHGetFileInfo(path, 0, out shellFileInfo, SizeOfSHFILEINFO, flags);
			// SHGetFileInfo returns zero on failure, and in that case an empty string is returned
			// instead of the struct's unset type name.
			if (hFileInfo.ToInt32() == 0) {
                return string.Empty;
            }

			return shellFileInfo.szTypeName;
		}

		public static int sizeOfSHFILEINFO=0;
		public static int SizeOfSHFILEINFO {
			get {
				if (sizeOfSHFILEINFO == 0) {
					// The marshalled size depends on CharSet.Auto, so it is measured here once and
					// cached rather than hard-coded; zero means not yet measured.
					sizeOfSHFILEINFO = Marshal.SizeOf(new SHFILEINFO());
				}

				return sizeOfSHFILEINFO;
			}
		}

		public static Icon GetFileIcon(string path, IconSize iconSize) {
			Icon icon = null;
			// Any exception while getting the icon makes the method return null.
			try {
				// The large-icon flag is zero, so only a small-icon request adds a bit next to
				// SHGFI_ICON.
				int flags = (SHGFI_ICON | (iconSize == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON));
				SHFILEINFO shellFileInfo ;
				SHGetFileInfo(path, 0, out shellFileInfo , SizeOfSHFILEINFO, flags);
				// The icon is copied, so the handle the shell made can be destroyed.
				icon = (Icon)Icon.FromHandle(shellFileInfo.hIcon).Clone();
				DestroyIcon(shellFileInfo.hIcon);
			}
			catch { return null; }

			return icon;
		}
	}
}
