///************************************************************************
// * @file  OutputFolderHistoryDropDown.cs
// *
// * Provides all APIs to manage the my pdf output folder history. 
// * A GUI control /OutputFolderHistoryDropDown/ is derived from 
// * /SellanexSplitButton/, which dispplays all my pdf output folder history. 
// * There're a XML Parser to save/load the output folder history.
// ***********************************************************************/

using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Elegant.Ui;

namespace brilaLio
{
    ///*******************************************
    // * @class OutputFolderHistoryDropDown
    // * @brief A GUI control to act as the output history.
    // ********************************************/
    class OutputFolderHistoryDropDown : SellanexSplitButton
    {
        /// <summary>
        /// Stays null until Load runs; the DefaultOutputFolder getter triggers Load on first read.
        /// </summary>
        string defaultOutputFolder;
        /// <summary>
        /// Makes Load run once per instance, so later calls neither reread the file nor re-add its
        /// entries.
        /// </summary>
        bool historyLoaded;
        /// <summary>
        /// Joined by plain concatenation, so the file lands inside the roaming directory only if
        /// Helper.RoamingDir ends with a separator.
        /// </summary>
        string outputFolderHistoryPath
            = Helper.RoamingDir + "OutputFolderHistory.xml";
        string outputFolderTag = "OutputFolder";
        string defaultOutputFolderAttr = "Default";

        public OutputFolderHistoryDropDown() : base()
        {
            // For output folder, a OutputFolderHistoryDropDown
            // is a SpiltButton with clicking event binding
            this.ButtonClick += new EventHandler(this.OutputFolderHistoryDropDown_ButtonClick);
        }

        public string DefaultOutputFolder
        {
            get
            {
                if (this.defaultOutputFolder == null)
                {
                    Load();
                }

                // A default deleted since it was chosen falls back to My Documents, which is added
                // to the menu and selected.
                if (!Directory.Exists(this.defaultOutputFolder))
                {
                    Global.ShowNotification("The folder " + Helper.QuoteString(this.defaultOutputFolder)
                        + " doesn't exist and it'll be reset to " + Helper.QuoteString("My Documnets"));
                    this.defaultOutputFolder = Helper.MyDocuments;
                    this.AddItem(defaultOutputFolder, new EventHandler(this.OutputFolderHistoryDropDownItem_Click));
                    this.SelectedItem = this.defaultOutputFolder;
                }

                return this.defaultOutputFolder;
            }
            set
            {
                if (!Directory.Exists(value))
                {
                    return;
                }

                // Contains compares menu texts, so a folder already listed is only selected, not
                // added a second time.
                if (this.defaultOutputFolder != value && !this.Contains(value))
                {
                    AddItem(value, new EventHandler(this.OutputFolderHistoryDropDownItem_Click));
                }
                this.defaultOutputFolder = value;
                // Setting SelectedItem rebuilds the menu through RefreshMenuItems.
                this.SelectedItem = this.defaultOutputFolder;
            }
        }

        public override void RefreshMenuItems()
        {
            // History is loaded before the base rebuild so its entries are among the attached
            // items the menu is built from.
            this.Load();
            base.RefreshMenuItems();
        }

        public void Load()
        {

            if (!this.historyLoaded)
            {
                // This must come first: setting SelectedItem below calls RefreshMenuItems, which
                // calls Load again, and the flag makes that inner call return at once instead of
                // recursing.
                this.historyLoaded = true;
                // Fallback default for a missing file or a file with no entry marked Default.
                this.defaultOutputFolder = Helper.MyDocuments;


                List<string> outputFolderList = new List<string>();

                if (File.Exists(this.outputFolderHistoryPath))
                {
                    // Load the output folder history sites
                    XmlDocument xml = new XmlDocument();
                    // With no resolver, DTDs or external entities named in the file are not
                    // fetched.
                    xml.XmlResolver = null;
                    xml.Load(this.outputFolderHistoryPath);

                    XmlNodeList nodes = xml.GetElementsByTagName(this.outputFolderTag);

                    foreach (XmlElement node in nodes)
                    {
                        string val = node.InnerText;

                        // Empty, missing or already listed folders are skipped. Contains checks
                        // the menu, so duplicates within the file pass here, but
                        // CreatePopupMenuItem later drops them by text.
                        if (!String.IsNullOrEmpty(val) && !this.Contains(val)
                            && Directory.Exists(val))
                        {
                            outputFolderList.Add(val);
                        }

                        // A marked entry becomes the default even if it was skipped above; with
                        // several marks, the last one wins.
                        if (node.GetAttribute(this.defaultOutputFolderAttr) == "true")
                        {
                            this.defaultOutputFolder = val;
                        }
                    }
                }

                // Ensures the default is in the list even when no file entry supplied it, such as
                // My Documents on first run.
                if (!outputFolderList.Contains(this.defaultOutputFolder))
                {
                    outputFolderList.Add(this.defaultOutputFolder);
                }

                this.AddStringArray(outputFolderList.ToArray(), new EventHandler(this.OutputFolderHistoryDropDownItem_Click));
                this.SelectedItem = this.defaultOutputFolder;

            }
        }

        public void Save()
        {
            // Only valid attached items are written; with none, the method returns and any
            // existing file is left unchanged.
            string[] outputHistory = this.ToStringArray();

            if (outputHistory.Length == 0)
            {
                return;
            }

            XmlDocument xml = Helper.CreateXmlDocument();
            XmlElement root = xml.CreateElement("Sellanex");
            xml.AppendChild(root);
            XmlElement history = xml.CreateElement("OutputFolderHistory");
            root.AppendChild(history);

            foreach (string output in outputHistory)
            {
                XmlElement elem = xml.CreateElement(this.outputFolderTag);
                elem.InnerText = output;
                // Compared with the field, not the property, so saving neither triggers Load nor
                // checks that the folder exists.
                if (output == this.defaultOutputFolder)
                {
                    elem.SetAttribute(defaultOutputFolderAttr, "true");
                }
                history.AppendChild(elem);
            }

            xml.Save(this.outputFolderHistoryPath);
        }

        private void OutputFolderHistoryDropDownItem_Click(Object sender, System.EventArgs e)
        {
            ToggleButton outputFolderMenuItem = (ToggleButton)sender;

            // The button's text is the folder path it was created from.
            string outputFolder = outputFolderMenuItem.Text;

            if (!Directory.Exists(outputFolder))
            {
                if (outputFolder == this.DefaultOutputFolder)
                {
                    this.RefreshMenuItems();
                }

                Global.ShowNotification(Properties.Resources.ItemNotFound.Replace("{item}", outputFolder));
                return;
            }
            this.DefaultOutputFolder = outputFolder;
        }

        internal void OutputFolderHistoryDropDown_ButtonClick(object sender, System.EventArgs e)
        {
            // The picker reports its choice through the callback; the first entry is taken as the
            // folder.
            FolderSelectorWrapper.GetFolder(delegate(string[] items)
            {
                string outputFolder = items[0];
                if (!string.IsNullOrEmpty(outputFolder) && Directory.Exists(outputFolder))
                {
                    // Loaded first so the stored history is in the menu before the picked folder
                    // is added and made the default.
                    this.Load();
                    this.AddItem(outputFolder, new EventHandler(this.OutputFolderHistoryDropDownItem_Click));
                    this.DefaultOutputFolder = outputFolder;
                }
            });
        }
    }
}
