using System;

namespace System.Drawing
{
	struct StartupInput
	{
		public int GdiplusVersion;       // Must be 1
		public IntPtr DebugEventCallback;    // Ignored on free builds
		public bool SuppressBackgroundThread;  // FALSE unless you're prepared to call 
		// the hook/unhook functions properly
		public bool SuppressExternalCodecs;  // FALSE unless you want GDI+ only to use
		// its internal image codecs.

		public static StartupInput GetDefaultStartupInput()
		{
			// Default GDI+ startup input: version 1, no debug callback, background thread and
			// external codecs left on.
			StartupInput result = new StartupInput();

			result.GdiplusVersion = 1;
			result.SuppressBackgroundThread = false;
			result.SuppressExternalCodecs = false;

			return result;
		}
	}
}
