// Stand-in for the CodeProject.SystemHotkey component: instead of a system-wide RegisterHotKey
// (there is none under Mono) it adds a message filter to the program's message loop that watches
// key-down messages; when the pressed key plus the held modifiers equal Shortcut it raises
// Pressed and swallows the key. So it fires while a window of the program has the focus.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CodeProject.SystemHotkey
{
    public class SystemHotkey : Component
    {
        private readonly KeyFilter filter;

        public event EventHandler Pressed;

        public SystemHotkey(IContainer container)
        {
            container.Add(this);
            filter = new KeyFilter(this);
            Application.AddMessageFilter(filter);
        }

        public Shortcut Shortcut { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Application.RemoveMessageFilter(filter);
            base.Dispose(disposing);
        }

        private sealed class KeyFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x100;
            private const int WM_SYSKEYDOWN = 0x104;
            private readonly SystemHotkey owner;

            public KeyFilter(SystemHotkey owner)
            {
                this.owner = owner;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if ((m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) || owner.Shortcut == Shortcut.None)
                    return false;
                Keys keys = (Keys)((int)(long)m.WParam & 0xFFFF) | Control.ModifierKeys;
                if (keys != (Keys)owner.Shortcut)
                    return false;
                if (owner.Pressed != null)
                    owner.Pressed(owner, EventArgs.Empty);
                return true;
            }
        }
    }
}
