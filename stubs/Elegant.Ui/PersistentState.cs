// Stand-in for the Elegant.Ui ribbon library: PersistentStateManager keeps the values a user set
// in the controls that carry an Id (text, Checked, Pressed, Value, selection) in a file in the
// isolated storage of the user and domain, and gives them back to those controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;

namespace Elegant.Ui
{
    public static class PersistentStateManager
    {
        const string FileName = "Elegant.Ui.PersistentState.xml";
        static readonly List<WeakReference<Control>> controls = new List<WeakReference<Control>>();
        static Dictionary<string, string> saved;

        // When true, a control gets its saved state back as soon as it is created, loading the
        // storage on first need; when false, only after LoadFromIsolatedStorageForDomain.
        public static bool LoadStateAutomaticallyFromIsolatedStorageForDomain { get; set; } = true;

        public static void LoadFromIsolatedStorageForDomain()
        {
            saved = Read();
            foreach (var control in Live())
            {
                control.StateRestored = false;
                Restore(control);
            }
        }

        public static void SaveToIsolatedStorageForDomain()
        {
            var data = saved ?? Read();
            foreach (var control in Live())
            {
                // A control that never got its saved state back must not overwrite it with its defaults.
                if (InPopup(control) || !control.StateRestored && data.ContainsKey(control.Id))
                    continue;
                var state = control.SaveState();
                if (state != null)
                    data[control.Id] = state;
            }
            Write(data);
            saved = data;
        }

        internal static void Register(Control control)
        {
            if (control.Id == null)
                return;
            if (!controls.Exists(r => r.TryGetTarget(out var c) && c == control))
                controls.Add(new WeakReference<Control>(control));
            if (control.IsHandleCreated)
                Restore(control);
        }

        internal static void Restore(Control control)
        {
            if (control.StateRestored || control.Id == null || InPopup(control))
                return;
            if (saved == null)
            {
                if (!LoadStateAutomaticallyFromIsolatedStorageForDomain)
                    return;
                saved = Read();
            }
            control.StateRestored = true;
            if (saved.TryGetValue(control.Id, out var state))
                control.LoadState(state);
        }

        // Menu items are rebuilt with new Ids each time; their state is not the user's setting.
        static bool InPopup(Control control)
        {
            for (var p = control.Parent; p != null; p = p.Parent)
                if (p is Popup)
                    return true;
            return false;
        }

        static List<Control> Live()
        {
            var live = new List<Control>();
            controls.RemoveAll(r => !r.TryGetTarget(out var c) || c.IsDisposed);
            foreach (var r in controls)
                if (r.TryGetTarget(out var c) && c.Id != null)
                    live.Add(c);
            return live;
        }

        static Dictionary<string, string> Read()
        {
            var data = new Dictionary<string, string>();
            using (var store = IsolatedStorageFile.GetUserStoreForDomain())
            {
                if (store.GetFileNames(FileName).Length == 0)
                    return data;
                var doc = new XmlDocument { XmlResolver = null };
                using (var stream = new IsolatedStorageFileStream(FileName, FileMode.Open, FileAccess.Read, store))
                {
                    try
                    {
                        doc.Load(stream);
                    }
                    catch (XmlException)
                    {
                        return data; // a damaged file is started afresh
                    }
                }
                foreach (XmlElement e in doc.DocumentElement.ChildNodes)
                    data[e.GetAttribute("Id")] = e.InnerText;
            }
            return data;
        }

        static void Write(Dictionary<string, string> data)
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("PersistentState"));
            foreach (var pair in data)
            {
                var e = doc.CreateElement("Control");
                e.SetAttribute("Id", pair.Key);
                e.InnerText = pair.Value;
                root.AppendChild(e);
            }
            using (var store = IsolatedStorageFile.GetUserStoreForDomain())
            using (var stream = new IsolatedStorageFileStream(FileName, FileMode.Create, FileAccess.Write, store))
                doc.Save(stream);
        }
    }
}
