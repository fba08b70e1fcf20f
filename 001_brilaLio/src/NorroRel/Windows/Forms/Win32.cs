/*
 * Collects user32, shell32 and kernel32 imports, marshaling structures and message and flag
 * constants for the window and notify-icon code; the private constructor leaves Win32 as a holder
 * of static members only. NotifyIconMessageHandler matches incoming messages against
 * WM.NOTIFYICONCALLBACK, the WM mouse ids and the NIN balloon codes, and registers TaskbarCreated
 * through RegisterWindowMessage. TextBox reads error codes through GetLastError. Shell_NotifyIcon
 * takes one NIM command and a NOTIFYICONDATA whose Flags, built from NIF values, say which of its
 * fields are to be read.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace NorroRel.Windows.Forms
{	
	internal class Win32
	{
		#region Win32 Constructors
		private Win32(){}
		#endregion

		#region Win32 Methods

		#region Mouse Methods
		#region GetCursorPos
		/// <summary>
		/// System.Drawing.Point has two int fields in the same order as the native POINT, so the
		/// native call can fill it directly.
		/// </summary>
		[DllImport("user32")]
		private static extern bool GetCursorPos(out Point lpPoint);
		/// <summary>
		/// Returns the cursor position in screen coordinates as filled in by GetCursorPos.
		/// </summary>
		internal static Point GetCursorPosition()
		{
			Point ret;

			Win32.GetCursorPos(out ret);

			return ret;
		}
		#endregion
		#endregion

		#region Getting and Sending Messages

		#region SendMessage
		/// <summary>
		/// Sends synchronously: the call returns only after the target window has handled the
		/// message.
		/// </summary>
		[DllImport("user32")]
		public static extern bool SendMessage(HandleRef handle, uint msg, IntPtr wParam, IntPtr lParam);
		#endregion

		#region PostMessage
		/// <summary>
		/// Queues the message and returns at once, without waiting for the window to handle it.
		/// NotifyIconMessageHandler posts WM.CLOSE this way during disposal.
		/// </summary>
		[DllImport("user32")]
		public static extern bool PostMessage(IntPtr handle, int msg, IntPtr wParam, IntPtr lParam);
		#endregion

		#endregion

		#region AppSpecific Messages
		#region RegisterWindowMessage
		/// <summary>
		/// Returns an id in the range 0xC000 to 0xFFFF, the same for the same string in every
		/// process of the session, or 0 on failure.
		/// </summary>
		[DllImport("user32", CharSet=CharSet.Auto)]
		public static extern uint RegisterWindowMessage(string message);
		#endregion
		#endregion

		#region Window Focus Methods

		#region SetForegroundWindow
		/// <summary>
		/// Asks Windows to bring the window to the foreground; the system may refuse and return
		/// false.
		/// </summary>
		[DllImport("user32")]
		public static extern bool SetForegroundWindow(HandleRef handle);
		#endregion

		#endregion

		#region NotifyIcon
		#region Shell_NotifyIcon
		/// <summary>
		/// Using CharSet.Auto both here and on NOTIFYICONDATA keeps the chosen entry point and the
		/// inline string buffers at the same character width.
		/// </summary>
		[DllImport("shell32", CharSet=CharSet.Auto)]
		public static extern bool Shell_NotifyIcon(int message, [In] ref NOTIFYICONDATA data);
		#endregion
		#endregion

		#region Other Methods
		#region GetLastError
		/// <summary>
		/// Returns the calling thread's last Win32 error code, widened to IntPtr.
		/// </summary>
		[DllImport("kernel32")]
		public static extern IntPtr GetLastError();
		#endregion

		#region HiWord
		/// <summary>
		/// Shifts the upper 16 bits down and masks them. The mask also clears the sign bits copied
		/// in by the arithmetic shift, so 0xFFFF0003 gives 65535 rather than -1. Casting the IntPtr
		/// to int throws OverflowException when a 64-bit value does not fit in 32 bits.
		/// </summary>
		public static int HiWord(IntPtr value)
		{
			return ((int) value >> 16) & 0xffff;
		}
		#endregion

		#region LoWord
		/// <summary>
		/// Keeps only the lower 16 bits. For example, 0x00050003 gives 3 here, while HiWord of the
		/// same value gives 5.
		/// </summary>
		public static int LoWord(IntPtr value)
		{
			return ((int) value) & 0xffff;
		}
		#endregion
		#endregion
		#endregion

		#region Win32 Structures
		#region NOTIFYICONDATA
		/// <summary>
		/// The sequential layout mirrors the shell's notification data structure. Size must hold
		/// Marshal.SizeOf of this struct so that the shell knows which fields are present. The
		/// ByValTStr fields are inline fixed buffers of 128, 256 and 64 characters, and longer
		/// strings are truncated to fit.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public struct NOTIFYICONDATA 
		{ 
			public int		Size; 
			public IntPtr	Handle; 
			public int		ID; 
			/// <summary>
			/// A combination of NIF values naming which of the later fields are valid.
			/// </summary>
			public int		Flags; 
			/// <summary>
			/// The message id the shell sends to Handle for mouse and balloon events, such as
			/// WM.NOTIFYICONCALLBACK.
			/// </summary>
			public int		CallbackMessage; 
			public IntPtr	Icon; 
			
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
			public string	Tip; 
			/// <summary>
			/// Only the bits that are set in StateMask are taken from State.
			/// </summary>
			public int		State; 
			public int		StateMask; 
			
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] 
			public string	Info; 
			public int		Version; 
			
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)] 
			public string	InfoTitle; 
			public int		InfoFlags; 
			public Guid		ItemGuid; 
		} 

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		internal struct EDITBALLOONTIP
		{
			public int Size;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string Title;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string Message;
			public int Icon;
		}
		#endregion
		#endregion

		#region Constants
		#region WM
		/// <summary>
		/// Message ids compared against Message.Msg. Most are standard Windows message ids, while
		/// APP and USER mark where the application-defined ranges start.
		/// </summary>
		public class WM
		{
			private WM(){}

			internal const uint NULL = 0;
			internal const uint CREATE = 1;
			internal const uint DESTROY = 2;
			internal const uint MOVE = 3;
			internal const uint SIZE = 5;
			internal const uint ACTIVATE = 6;
			internal const uint SETFOCUS = 7;
			internal const uint KILLFOCUS = 8;
			internal const uint ENABLE = 10;
			internal const uint SETREDRAW = 11;
			internal const uint SETTEXT  = 12;
			internal const uint GETTEXT = 13;
			internal const uint GETTEXTLENGTH = 14;
			internal const uint PAINT = 15;
			internal const uint CLOSE = 16;
			internal const uint QUERYENDSESSION = 17;
			internal const uint QUIT = 18;
			internal const uint QUERYOPEN = 19;
			internal const uint ERASEBKGND = 20;
			internal const uint SYSCOLORCHANGE = 21;
			internal const uint ENDSESSION = 22;
			internal const uint SHOWWINDOW = 24;
			internal const uint CTLCOLOR = 25;
			internal const uint WININICHANGE = 26;
			/// <summary>
			/// SETTINGCHANGE and WININICHANGE share the value 26, so either name matches the same
			/// message.
			/// </summary>
			internal const uint SETTINGCHANGE = 26;
			internal const uint DEVMODECHANGE = 27;
			internal const uint ACTIVATEAPP = 28;
			internal const uint FONTCHANGE = 29;
			internal const uint TIMECHANGE = 30;
			internal const uint CANCELMODE = 31;
			internal const uint SETCURSOR = 32;
			internal const uint MOUSEACTIVATE = 33;
			internal const uint CHILDACTIVATE = 34;
			internal const uint QUEUESYNC = 35;
			internal const uint GETMINMAXINFO = 36;
			internal const uint PAINTICON = 0x26;
			internal const uint ICONERASEBKGND = 0x27;
			internal const uint NEXTDLGCTL = 0x28;
			internal const uint SPOOLERSTATUS = 0x2A;
			internal const uint DRAWITEM = 0x2B;
			internal const uint MEASUREITEM = 0x2C;
			internal const uint DELETEITEM = 0x2D;
			internal const uint VKEYTOITEM = 0x2E;
			internal const uint CHARTOITEM = 0x2F;
			internal const uint SETFONT = 0x30;
			internal const uint GETFONT = 0x31;
			internal const uint SETHOTKEY = 0x32;
			internal const uint GETHOTKEY = 0x33;
			internal const uint QUERYDRAGICON = 0x37;
			internal const uint COMPAREITEM = 0x39;
			internal const uint GETOBJECT = 0x3D;
			internal const uint COMPACTING = 0x41;
			internal const uint COMMNOTIFY = 0x44;
			internal const uint WINDOWPOSCHANGING = 0x46;
			internal const uint WINDOWPOSCHANGED = 0x47;
			internal const uint POWER = 0x48;
			internal const uint COPYDATA = 0x4A;
			internal const uint CANCELJOURNAL = 0x4B;
			internal const uint NOTIFY = 0x4E;
			internal const uint INPUTLANGCHANGEREQUEST = 0x50;
			internal const uint INPUTLANGCHANGE = 0x51;
			internal const uint TCARD = 0x52;
			internal const uint HELP = 0x53;
			internal const uint USERCHANGED = 0x54;
			internal const uint NOTIFYFORMAT = 0x55;
			internal const uint CONTEXTMENU = 0x7B;
			internal const uint STYLECHANGING = 0x7C;
			internal const uint STYLECHANGED = 0x7D;
			internal const uint DISPLAYCHANGE = 0x7E;
			internal const uint GETICON = 0x7F;
			internal const uint SETICON = 0x80;
			internal const uint NCCREATE = 0x81;
			internal const uint NCDESTROY = 0x82;
			internal const uint NCCALCSIZE = 0x83;
			internal const uint NCHITTEST = 0x84;
			internal const uint NCPAINT = 0x85;
			internal const uint NCACTIVATE = 0x86;
			internal const uint GETDLGCODE = 0x87;
			internal const uint SYNCPAINT = 0x88;
			internal const uint NCMOUSEMOVE = 0xA0;
			internal const uint NCLBUTTONDOWN = 0xA1;
			internal const uint NCLBUTTONUP = 0xA2;
			internal const uint NCLBUTTONDBLCLK = 0xA3;
			internal const uint NCRBUTTONDOWN = 0xA4;
			internal const uint NCRBUTTONUP = 0xA5;
			internal const uint NCRBUTTONDBLCLK = 0xA6;
			internal const uint NCMBUTTONDOWN = 0xA7;
			internal const uint NCMBUTTONUP = 0xA8;
			internal const uint NCMBUTTONDBLCLK = 0xA9;
			internal const uint KEYDOWN = 0x100;
			internal const uint KEYUP = 0x101;
			internal const uint CHAR = 0x102;
			internal const uint DEADCHAR = 0x103;
			internal const uint SYSKEYDOWN = 0x104;
			internal const uint SYSKEYUP = 0x105;
			internal const uint SYSCHAR = 0x106;
			internal const uint SYSDEADCHAR = 0x107;
			internal const uint KEYLAST = 0x108;
			internal const uint IME_STARTCOMPOSITION = 0x10D;
			internal const uint IME_ENDCOMPOSITION = 0x10E;
			internal const uint IME_COMPOSITION = 0x10F;
			internal const uint IME_KEYLAST = 0x10F;
			internal const uint INITDIALOG = 0x110;
			internal const uint COMMAND = 0x111;
			internal const uint SYSCOMMAND = 0x112;
			internal const uint TIMER = 0x113;
			internal const uint HSCROLL = 0x114;
			internal const uint VSCROLL = 0x115;
			internal const uint INITMENU = 0x116;
			internal const uint INITMENUPOPUP = 0x117;
			internal const uint MENUSELECT = 0x11F;
			internal const uint MENUCHAR = 0x120;
			internal const uint ENTERIDLE = 0x121;
			internal const uint MENURBUTTONUP = 0x122;
			internal const uint MENUDRAG = 0x123;
			internal const uint MENUGETOBJECT = 0x124;
			internal const uint UNINITMENUPOPUP = 0x125;
			internal const uint MENUCOMMAND = 0x126;
			internal const uint CTLCOLORMSGBOX = 0x132;
			internal const uint CTLCOLOREDIT = 0x133;
			internal const uint CTLCOLORLISTBOX = 0x134;
			internal const uint CTLCOLORBTN = 0x135;
			internal const uint CTLCOLORDLG = 0x136;
			internal const uint CTLCOLORSCROLLBAR = 0x137;
			internal const uint CTLCOLORSTATIC = 0x138;
			/// <summary>
			/// MOUSEMOVE through MBUTTONDBLCLK (0x200 to 0x209) are the ids that
			/// NotifyIconMessageHandler finds in a callback's LParam.
			/// </summary>
			internal const uint MOUSEMOVE = 0x200;
			internal const uint LBUTTONDOWN = 0x201;
			internal const uint LBUTTONUP = 0x202;
			internal const uint LBUTTONDBLCLK = 0x203;
			internal const uint RBUTTONDOWN = 0x204;
			internal const uint RBUTTONUP = 0x205;
			internal const uint RBUTTONDBLCLK = 0x206;
			internal const uint MBUTTONDOWN = 0x207;
			internal const uint MBUTTONUP = 0x208;
			internal const uint MBUTTONDBLCLK = 0x209;
			internal const uint MOUSEWHEEL = 0x20A;
			internal const uint PARENTNOTIFY = 0x210;
			internal const uint ENTERMENULOOP = 0x211;
			internal const uint EXITMENULOOP = 0x212;
			internal const uint NEXTMENU = 0x213;
			internal const uint SIZING = 0x214;
			internal const uint CAPTURECHANGED = 0x215;
			internal const uint MOVING = 0x216;
			internal const uint DEVICECHANGE = 0x219;
			internal const uint MDICREATE = 0x220;
			internal const uint MDIDESTROY = 0x221;
			internal const uint MDIACTIVATE = 0x222;
			internal const uint MDIRESTORE = 0x223;
			internal const uint MDINEXT = 0x224;
			internal const uint MDIMAXIMIZE = 0x225;
			internal const uint MDITILE = 0x226;
			internal const uint MDICASCADE = 0x227;
			internal const uint MDIICONARRANGE = 0x228;
			internal const uint MDIGETACTIVE = 0x229;
			internal const uint MDISETMENU = 0x230;
			internal const uint ENTERSIZEMOVE = 0x231;
			internal const uint EXITSIZEMOVE = 0x232;
			internal const uint DROPFILES = 0x233;
			internal const uint MDIREFRESHMENU = 0x234;
			internal const uint IME_SETCONTEXT = 0x281;
			internal const uint IME_NOTIFY = 0x282;
			internal const uint IME_CONTROL = 0x283;
			internal const uint IME_COMPOSITIONFULL = 0x284;
			internal const uint IME_SELECT = 0x285;
			internal const uint IME_CHAR = 0x286;
			internal const uint IME_REQUEST = 0x288;
			internal const uint IME_KEYDOWN = 0x290;
			internal const uint IME_KEYUP = 0x291;
			internal const uint MOUSEHOVER = 0x2A1;
			internal const uint MOUSELEAVE = 0x2A3;
			internal const uint CUT = 0x300;
			internal const uint COPY = 0x301;
			internal const uint PASTE = 0x302;
			internal const uint CLEAR = 0x303;
			internal const uint UNDO = 0x304;
			internal const uint RENDERFORMAT = 0x305;
			internal const uint RENDERALLFORMATS = 0x306;
			internal const uint DESTROYCLIPBOARD = 0x307;
			internal const uint DRAWCLIPBOARD = 0x308;
			internal const uint PAINTCLIPBOARD = 0x309;
			internal const uint VSCROLLCLIPBOARD = 0x30A;
			internal const uint SIZECLIPBOARD = 0x30B;
			internal const uint ASKCBFORMATNAME = 0x30C;
			internal const uint CHANGECBCHAIN = 0x30D;
			internal const uint HSCROLLCLIPBOARD = 0x30E;
			internal const uint QUERYNEWPALETTE = 0x30F;
			internal const uint PALETTEISCHANGING = 0x310;
			internal const uint PALETTECHANGED = 0x311;
			internal const uint HOTKEY = 0x312;
			internal const uint PRINT = 0x317;
			internal const uint PRINTCLIENT = 0x318;
			internal const uint HANDHELDFIRST = 0x358;
			internal const uint HANDHELDLAST = 0x35F;
			internal const uint AFXFIRST = 0x360;
			internal const uint AFXLAST = 0x37F;
			internal const uint PENWINFIRST = 0x380;
			internal const uint PENWINLAST = 0x38F;
			internal const uint APP = 0x8000;
			internal const uint USER = 0x0400;
			internal const uint REFLECT = 0x2000;
			/// <summary>
			/// An application-chosen callback id. At 0x800 it lies above USER (0x400) and equals
			/// none of the ids listed above. NotifyIconMessageHandler recognizes only callbacks
			/// sent with this id.
			/// </summary>
			internal const uint NOTIFYICONCALLBACK = 0x800;
		}
		#endregion

		#region WS
		/// <summary>
		/// Window style bits, combined with OR.
		/// </summary>
		internal class WS
		{
			internal const uint OVERLAPPED = 0x00000000;
			internal const uint POPUP = 0x80000000;
			internal const uint CHILD = 0x40000000;
			internal const uint MINIMIZE = 0x20000000;
			internal const uint VISIBLE = 0x10000000;
			internal const uint DISABLED = 0x08000000;
			internal const uint CLIPSIBLINGS = 0x04000000;
			internal const uint CLIPCHILDREN = 0x02000000;
			internal const uint MAXIMIZE = 0x01000000;
			/// <summary>
			/// CAPTION equals BORDER | DLGFRAME, that is 0x800000 | 0x400000.
			/// </summary>
			internal const uint CAPTION = 0x00C00000;
			internal const uint BORDER = 0x00800000;
			internal const uint DLGFRAME = 0x00400000;
			internal const uint VSCROLL = 0x00200000;
			internal const uint HSCROLL = 0x00100000;
			internal const uint SYSMENU = 0x00080000;
			internal const uint THICKFRAME = 0x00040000;
			/// <summary>
			/// GROUP and TABSTOP share their bits with MINIMIZEBOX and MAXIMIZEBOX, and which
			/// meaning applies depends on whether the window is a dialog control or a top-level
			/// window.
			/// </summary>
			internal const uint GROUP = 0x00020000;
			internal const uint TABSTOP = 0x00010000;
			internal const uint MINIMIZEBOX = 0x00020000;
			internal const uint MAXIMIZEBOX = 0x00010000;
			/// <summary>
			/// Works out to 0x00CF0000: 0xC00000 + 0x80000 + 0x40000 + 0x20000 + 0x10000, with
			/// OVERLAPPED adding nothing.
			/// </summary>
			internal const uint OVERLAPPEDWINDOW = OVERLAPPED | CAPTION | SYSMENU | THICKFRAME | MINIMIZEBOX | MAXIMIZEBOX;
		}
		#endregion

		#region NIM
		/// <summary>
		/// Commands passed as Shell_NotifyIcon's first argument to add, change or remove the icon
		/// that the NOTIFYICONDATA describes.
		/// </summary>
		internal class NIM
		{
			internal const Int32 ADD = 0x00;
			internal const Int32 MODIFY = 0x01;
			internal const Int32 DELETE = 0x02;
		}
		#endregion

		#region MF
		/// <summary>
		/// Menu flags. The zero-valued members, such as MF_INSERT, ENABLED, STRING, BYCOMMAND,
		/// UNCHECKED and UNHILITE, are defaults that a bit test cannot detect. Several pairs share
		/// a bit (DELETE and USECHECKBITMAPS, APPEND and OWNERDRAW, MF_CHANGE and HILITE, REMOVE
		/// and DEFAULT, HELP and RIGHTJUSTIFY), so their meaning depends on the call they are
		/// passed to.
		/// </summary>
		internal class MF
		{
			internal MF(){}

			internal const uint MF_INSERT = 0x00000000;
			internal const uint MF_CHANGE = 0x00000080;
			internal const uint APPEND = 0x00000100;
			internal const uint DELETE = 0x00000200;
			internal const uint REMOVE = 0x00001000;

			internal const uint BYCOMMAND = 0x00000000;
			internal const uint BYPOSITION = 0x00000400;

			internal const uint SEPARATOR = 0x00000800;

			internal const uint ENABLED = 0x00000000;
			internal const uint GRAYED = 0x00000001;
			internal const uint DISABLED = 0x00000002;

			internal const uint UNCHECKED = 0x00000000;
			internal const uint CHECKED = 0x00000008;
			internal const uint USECHECKBITMAPS = 0x00000200;

			internal const uint STRING = 0x00000000;
			internal const uint BITMAP = 0x00000004;
			internal const uint OWNERDRAW = 0x00000100;

			internal const uint POPUP = 0x00000010;
			internal const uint MENUBARBREAK = 0x00000020;
			internal const uint MENUBREAK = 0x00000040;

			internal const uint UNHILITE = 0x00000000;
			internal const uint HILITE = 0x00000080;
			internal const uint DEFAULT = 0x00001000;
			internal const uint SYSMENU = 0x00002000;
			internal const uint HELP = 0x00004000;
			internal const uint RIGHTJUSTIFY = 0x00004000;

			internal const uint MOUSESELECT = 0x00008000;
		}
		#endregion

		#region NIN
		internal class NIN
		{
			private NIN(){}

			/// <summary>
			/// Balloon notification codes derived from WM.USER: 0x400 + 2 = 0x402 for shown, 0x404
			/// for timed out and 0x405 for clicked. They arrive in the callback's LParam.
			/// </summary>
			internal const Int32 BALLOONSHOW = (int)WM.USER + 2;
			internal const Int32 BALLOONTIMEOUT = (int)WM.USER + 4;
			internal const Int32 BALLOONUSERCLICK = (int)WM.USER + 5;
		}
		#endregion

		#region NIF
		/// <summary>
		/// Bits for NOTIFYICONDATA.Flags, combined with OR; for example, MESSAGE | ICON | TIP gives
		/// 0x07. INFO (0x10) makes the shell read the Info, InfoTitle and InfoFlags balloon fields.
		/// </summary>
		internal enum NIF
		{
			MESSAGE = 0x01,
			ICON = 0x02,
			TIP = 0x04,
			INFO = 0x10
		}
		#endregion

		#endregion
	}
}
