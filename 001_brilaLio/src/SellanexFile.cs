using System; //ArgumentException
using System.Drawing; //Image
using System.IO; //FileInfo

namespace brilaLio
{
	/// <summary>
	/// A recently used file, identified by its full path. Equals compares paths ignoring case.
	/// </summary>
	class SellanexFile
	{
		#region Properties
		public string FullName
		{
			set;
			get;
		}
		
		public int Index
		{
			get;
			set;
		}
		
		protected string IndexString
		{
			get
			{
				// A non-empty index gets a leading "&" and a trailing space. An empty one is
				// replaced by six spaces.
				string strIndex = Helper.GetChinaStyleIndexNo(Index);
				if (strIndex == String.Empty)
				{
					strIndex = "      ";
				}
				else
				{
					strIndex = "&" + strIndex + " ";
				}
				
				return strIndex;
			}
		}
		
		public virtual bool IsValid
		{
			get
			{
				// Checked on every read, so it reflects the disk at that moment.
				return File.Exists(FullName);
			}
		}
		
		public virtual FileFormat Format
		{
			get
			{
				return new FileFormat(FullName);
			}
		}
		#endregion Properties
		
		#region Constructors
		public SellanexFile()
		{
			FullName = String.Empty;
		}
		
		public SellanexFile(string fileName)
		{
			FullName = fileName;	
		}
		#endregion Constructors
		
		#region Overriden objects
		public override string ToString()
		{
			// Shows the index prefix and the file name only, without the folder.
			return IndexString + Path.GetFileNameWithoutExtension(FullName) + Path.GetExtension(FullName);
		}
		
		/// <summary>
		/// Also equal to a plain path string, compared case-insensitively. Any other type is
		/// unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is string)
				return Equals((string) obj);
			
			return (obj is SellanexFile) ? Equals((SellanexFile) obj) : false;
		}
		
		public bool Equals(string fileName)
		{
			return FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase);
		}
		
		public bool Equals(SellanexFile rhs)
		{
			return Equals(rhs.FullName);
		}
		
		public override int GetHashCode() 
		{
			// Case-insensitive, as Equals is.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);
		}
		#endregion Overriden objects
		
		#region Member Functions
		public virtual void Click()
		{
			Global.MainWindow.AddItemsToGrid(new string[] { FullName });
		}
		#endregion Member Functions
	}
	
	/// <summary>
	/// A recent folder, valid only while the directory exists.
	/// </summary>
	class SellanexFolder : SellanexFile
	{
		public SellanexFolder(string folderName)
		{
			FullName = folderName;	
		}

		public override bool IsValid
		{
			get
			{
				return Directory.Exists(FullName);
			}
		}
		
		public override FileFormat Format
		{
			get
			{
				return new FileFormat();
			}
		}
	}
	
	/// <summary>
	/// A saved settings preset: an XML file in ActionClipsDir whose ActionClip element names the
	/// ribbon page it belongs to.
	/// </summary>
	class SellanexActionClip : SellanexFile
	{
		#region Members
		public const int MaxActionClipsCount = 100;
		#endregion Members
		
		#region Properties
		/// <summary>
		/// The folder is not created here; ActionClipsDir, which HasActionClips reads, or a
		/// constructor creates it.
		/// </summary>
		static string actionClipsDir = Helper.RoamingDir + "ActionClips" + Helper.DirectorySeparator;
		public static bool HasActionClips
		{
			get
			{
				// Subfolders count too.
				return (Directory.GetFiles(ActionClipsDir, Wildcard, SearchOption.AllDirectories).Length > 0);
			}
		}

		public static string ActionClipsDir
		{
			get
			{
				if (!Directory.Exists(actionClipsDir))
					Directory.CreateDirectory(actionClipsDir);

				return actionClipsDir;
			}
		}

		public SellanexRibbonPage Page
		{
			get
			{
				// Resolved once and cached. A file without an ActionClip element leaves it null,
				// so it is read again on the next access.
				if (actionClipPage == null)
				{
					System.Xml.XmlElement actionClipNode = ExtractActionClipNode(FullName);
					if (actionClipNode == null)
					{
						actionClipPage = null;
					}
					else
					{
						string pageName = actionClipNode.GetAttribute(PageAttr);
						actionClipPage = Global.MainWindow.GetPageByName(pageName);
					}
				}
				return actionClipPage;
			}
		}

		static string ActionClipTag = "ActionClip";
		static string PageAttr = "Page";
		public bool ImportingEnabled
		{
			// Importing is refused while the main window or ItemRetrievor is busy.
			get { return ((!Global.MainWindow.IsBusy) && (!ItemRetrievor.IsBusy)); }
		}

		static string DescriptionAttr = "Description";
		string description;
		SellanexRibbonPage actionClipPage;
		public string Description
		{
			get
			{
				// Cached after the first read. An invalid file, or one without an ActionClip
				// element, returns empty and is not cached.
				if (description == null)
				{
					//Retrieve actionClip description attribute.
					if (!IsValid)
						return String.Empty;
					
					System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
					// With no resolver, no external DTDs or entities are fetched while loading.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(FullName);

					System.Xml.XmlNodeList nodes = xmlDoc.GetElementsByTagName(ActionClipTag);
					if ((nodes == null) || (nodes.Count == 0))
						return String.Empty; 

					System.Xml.XmlElement xmlElem = (System.Xml.XmlElement) nodes[0];

					description = xmlElem.GetAttribute(DescriptionAttr);
				}
				return description;
			}
			set
			{
				// Null or empty values are ignored, so this setter cannot clear a description.
				if (String.IsNullOrEmpty(value))
					return;

				//Set actionClip description attribute.
				description = value;

				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(FullName);

				System.Xml.XmlNodeList nodes = xmlDoc.GetElementsByTagName(ActionClipTag);
				if ((nodes == null) || (nodes.Count == 0))
					throw new System.IO.InvalidDataException("Invalid actionClip");

				System.Xml.XmlElement xmlElem = (System.Xml.XmlElement) nodes[0];
				xmlElem.SetAttribute(DescriptionAttr, description);

				xmlDoc.Save(FullName);
			}

		}
		#endregion Properties

		#region Constructors
		public SellanexActionClip()
		{
			if (!Directory.Exists(actionClipsDir))
				Directory.CreateDirectory(actionClipsDir);

			FullName = String.Empty;
		}

		public SellanexActionClip(string actionClipName):this()
		{
			// The name maps to a file directly in ActionClipsDir with the XML extension.
			FullName = actionClipsDir + actionClipName + Global.XmlExt;
		}
		#endregion Constructors

		#region Override objects
		public override string ToString()
		{
			return IndexString + Name;
		}

		public override void Click()
		{
			this.Import();
		}

		public string Name
		{
			get	{ return System.IO.Path.GetFileNameWithoutExtension(FullName);	}
		}

		public static FileFormat ActionClipFormat
		{
			get	{ return FileFormat.XmlFormat; }
		}

		public static string Wildcard
		{
			get { return ActionClipFormat.Wildcards[0]; }
		}

		public static string Extension
		{
			get { return ActionClipFormat.Extensions[0]; }
		}
		#endregion Overriden objects

		#region Member functions
		public void Delete()
		{
			Helper.DeleteFile(FullName);
		}

		public void Rename(string newName, string newDescription)
		{
			if (IsValid)
			{
				// File.Move throws if the target already exists. Description is written only after
				// the move succeeds, into the new file.
				string newFile = actionClipsDir + newName + Global.XmlExt;
				System.IO.File.Move(FullName, newFile);
				FullName = newFile;
				Description = newDescription;
			}
		}

		/// <summary>
		/// parse actionClip file
		/// </summary>
		/// <param name="actionClipFileName">external actionClip file name</param>
		/// <returns>the xml node of the actionClip</returns>
		public static System.Xml.XmlElement ExtractActionClipNode(string actionClipFileName)
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;

			xmlDoc.Load(actionClipFileName);

			System.Xml.XmlNodeList nodes = xmlDoc.GetElementsByTagName(ActionClipTag);
			if ((nodes == null) || (nodes.Count == 0))
				return null;

			return (System.Xml.XmlElement) nodes[0];
		}

		public void Import()
		{
			Import(this);
		}

		public static void Import(SellanexActionClip actionClip)
 		{
			if (actionClip.ImportingEnabled)
				Import(actionClip.FullName);
		}

		/// <summary>
		/// Reads an external actionClips file
		/// </summary>
		/// <param name="actionClipFileName">name of an external actionClips file name</param>
		public static void Import(string actionClipFileName)
		{
			//parse actionClip file
			System.Xml.XmlElement actionClipNode = ExtractActionClipNode(actionClipFileName);

			if (actionClipNode == null)
				throw new System.IO.InvalidDataException("Invalid actionClip file");

			// A clip without a Page attribute is skipped without error.
			string pageName = actionClipNode.GetAttribute(PageAttr);
			if (String.IsNullOrEmpty(pageName))
				return;

			// The clip's page is made current first, then the clip is applied to it.
			Global.MainWindow.SwitchToPage(Global.MainWindow.GetPageByName(pageName));
			Global.CurrentPage.ImportActionClip(actionClipNode);
		}

		/// <summary>
		/// Writes actionClip file
		/// </summary>
		/// <param name="actionClipFileName">name of the actionClip file</param>
		public static void ExportActionClip(string actionClipFileName, string description, System.Xml.XmlDocument xmlDoc)
		{
			xmlDoc.Save(actionClipFileName);

			SellanexActionClip actionClip = new SellanexActionClip();
			actionClip.FullName = actionClipFileName;

			Global.MainWindow.ActionClips.AddActionClip(actionClip);
		}

		public static void ExportActionClip(string actionClipFileName, string description)
		{
			System.Xml.XmlDocument xmlDoc;
			// Description is set only when non-empty, so an empty one leaves no attribute.
			System.Xml.XmlElement actionClipNode = CreateActionClipNode(out xmlDoc);

			//Set xml attributes
			if (!String.IsNullOrEmpty(description))
				actionClipNode.SetAttribute(DescriptionAttr, description);

			//actionClip to document
			ExportActionClip(actionClipFileName, description, xmlDoc);
		}

		public static System.Xml.XmlElement CreateActionClipNode(out System.Xml.XmlDocument xmlDoc)
		{
			//temp XmlDocument structure
			xmlDoc = Helper.CreateXmlDocument();

			///create instance of actionClip branch.
			System.Xml.XmlElement actionClipNode = xmlDoc.CreateElement(ActionClipTag);
			// Records the current page so Import can find it later.
			actionClipNode.SetAttribute(PageAttr, Global.CurrentPage.Name);

			xmlDoc.AppendChild(actionClipNode);

			//export to actionClipNode
			Global.CurrentPage.ExportActionClip(actionClipNode);

			return actionClipNode;
		}

		/// <summary>
		/// Both elements lose their Description attribute in place, so callers must pass copies if
		/// they still need it. The comparison is then by exact OuterXml, so attribute order
		/// matters.
		/// </summary>
		public static bool EqualActionClipNode(System.Xml.XmlElement actionClipNode1, System.Xml.XmlElement actionClipNode2)
		{
			//Remove the description attribute.
			actionClipNode1.RemoveAttribute(DescriptionAttr);
			actionClipNode2.RemoveAttribute(DescriptionAttr);

			return (actionClipNode1.OuterXml == actionClipNode2.OuterXml);
		}
		#endregion Member functions
	}

	/// <summary>
	/// Recent files and folders, most recent first, saved to RecentDocuments.xml in the roaming
	/// folder and loaded from disk once.
	/// </summary>
	class Recent
	{
		#region Const variables
		/// <summary>
		/// The cap applies only while loading from disk; Add does not enforce it.
		/// </summary>
		const int maxRecentsCount = 1000;
		#endregion Const variables

		#region Constant variables
		protected const string recentButtonTypeName = "RecentDocumentsControlItemButton"; //Recent document button type name.
		#endregion Constant variables

		#region Private variables
		bool loaded = false; //Determine whether the recent documents have been loaded.

		Elegant.Ui.RecentDocumentsControl control;
		System.Collections.ObjectModel.Collection<SellanexFile> files = new System.Collections.ObjectModel.Collection<SellanexFile>();
		string recentDocumentsPath = Helper.RoamingDir + "RecentDocuments.xml";
		FileFormat[] supportedFormats; //Supported formats.
		FileFormat format; //Filter files by extension.

		int maxVisibleRecentFilesCount = 6; //Maximum visible recent files count.
		#endregion Private variables

		#region Properties
		public Elegant.Ui.RecentDocumentsControl Control
		{
			get
			{
				if (control == null)
					Initialize();
				return control;
			}
		}

		/// <summary>
		/// Set filter extension.
		/// </summary>
		public FileFormat Format
		{
			get 
			{
				return format;
			}
			set 
			{
				// Null is ignored and the previous filter is kept.
				if (value == null)
					return;
				format = value;
			}
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<SellanexFile> Files
		{
			get
			{
				return new System.Collections.ObjectModel.ReadOnlyCollection<SellanexFile>(files);
			}
		}
		public bool Enabled
		{
			set
			{
				// Setting Enabled also empties the shown items. It has no effect before the
				// control exists.
				if (control != null)
				{
					control.Enabled = value;
					Clear();
				}
			}
		}

		/// <summary>
		/// Gets the container for the recent document items.
		/// </summary>
		protected System.Windows.Forms.Control ItemsContainer
		{
			get
			{
				// Returns the first child that is a container control, or null.
				foreach (System.Windows.Forms.Control ctl in control.Controls)
				{
					if (ctl is System.Windows.Forms.IContainerControl)
						return ctl;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the items of the recent document control.
		/// </summary>
		protected Elegant.Ui.ListWithEvents<object> ControlItems
		{
			get { return control.Items; }
		}	
		#endregion Properties

		#region Init
		void Initialize()
		{
			control = new Elegant.Ui.RecentDocumentsControl();
			control.ItemClick += new EventHandler<Elegant.Ui.RecentDocumentsControlItemClickEventArgs>(RecentDocumentsItem_Click);

			supportedFormats = new FileFormat[] { 
				FileFormat.PdfFormat,
				FileFormat.WordFormat,
				FileFormat.ExcelFormat,
				FileFormat.PowerPointFormat,
				SellanexActionClip.ActionClipFormat };
		}
		#endregion Init

		#region Functions
		public void ClearControl()
		{
			control.Items.Clear();
		}

		/// <summary>
		/// Sets up the screen tip for the more recent documents items
		/// so that it shows the full document path.
		/// </summary>
		protected void SetupScreenTip()
		{
			// Every shown item's Tag must be a SellanexFile.
			for (int count = control.Items.Count, i = 0; i < count; i++)
			{
				Elegant.Ui.Control recentDocumentsItem = control.GetItemControl(i);

				SellanexFile file = (SellanexFile) recentDocumentsItem.Tag;

				recentDocumentsItem.ScreenTip.Text = file.FullName;
			}
		}

		/// <summary>
		/// Moves the file to the front. An invalid file is removed from the list instead.
		/// </summary>
		public void Add(SellanexFile file)
		{
			if (!file.IsValid)
			{
				Remove(file);
				return;
			}

			// Contains uses SellanexFile.Equals, so a path differing only in case counts as the same
			// file and is moved to the front.
			if (files.Contains(file))
				Remove(file);

			files.Insert(0, file);
		}


		/// <summary>
		/// Insert a new file into list of recent files
		/// </summary>
		/// <param name="fileName">name of the file</param>
		public void Add(string fileName)
		{
			if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				return;
			
			Add(new SellanexFile(fileName));
		}
		
		public void Remove(SellanexFile file)
		{
			if (files.Contains(file))
				files.Remove(file);
		}
		
		/// <summary>
		/// Remove file from list of recent files.
		/// </summary>
		/// <param name="fileName">name of the file</param>
		public void Remove(string fileName)
		{
			// A new object matches the stored one because equality is by path.
			Remove(new SellanexFile(fileName));
		}
		
		protected void Clear()
		{
			if (ControlItems.Count > 0)
				ControlItems.Clear();
		}
		
		/// <summary>
		/// Invoked when the user select item in the More Recent Document drop-down list.
		/// </summary>
		/// <param name="sender">Recent documents control</param>
		/// <param name="e">Event</param>
		void RecentDocumentsItem_Click(object sender, Elegant.Ui.RecentDocumentsControlItemClickEventArgs e)
		{
			Clear();
			
			// The items in the control are the SellanexFile objects added by Update.
			SellanexFile file = (SellanexFile) e.Item;
			if (file.IsValid)
			{
				file.Click();
			}
			else
			{
				Remove(file);
				Global.ShowNotification(Properties.Resources.ItemNotFound.Replace("{item}", file.ToString()));
			}
		}

		public System.Collections.ObjectModel.Collection<SellanexFile> QueryByFormat(FileFormat format, int maxItemsCount)
		{
			Load();

			System.Collections.ObjectModel.Collection<SellanexFile> fileCol = new System.Collections.ObjectModel.Collection<SellanexFile>();

			foreach (SellanexFile file in files)
			{
				if (!(file is SellanexFolder) && file.IsValid && format.IsOneOf(file.FullName))
				{
					fileCol.Add(file);
				}
				if (fileCol.Count >= maxItemsCount)
					break;
			}

			return fileCol;
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<string> QueryFolders()
		{
			Load();

			System.Collections.Generic.List<string> fileList = new System.Collections.Generic.List<string>();

			foreach (SellanexFile file in files)
			{
				if ((file is SellanexFolder) && file.IsValid)
				{
					fileList.Add(file.FullName);
				}
			}

			return new System.Collections.ObjectModel.ReadOnlyCollection<string>(fileList);
		}

		/// <summary>
		/// Refreshes the control with the recent files of the current format.
		/// </summary>
		public void Update()
		{
			if (control == null)
				Initialize();

			Load();

			Clear();

			//Check whether it is busy.
			if (Global.MainWindow.IsBusy)
				return;

			System.Collections.Generic.List<SellanexFile> invalidFiles = new System.Collections.Generic.List<SellanexFile>();

			// Numbers start at 1 and count only shown files, matching the 1-based digit keys in
			// ProcessKey.
			int index = 1;
			foreach (SellanexFile file in files)
			{
				// Format must have been set before Update runs.
				if (!(file is SellanexFolder) && file.IsValid && format.IsOneOf(file.FullName))
				{
					//Add the recent file to the control.
					file.Index = index;
					index++;
					
					ControlItems.Add(file);
				}

				// Invalid entries are removed after the loop, because changing files during
				// foreach throws.
				if (!file.IsValid)
					invalidFiles.Add(file);

				// Stops once maxVisibleRecentFilesCount items are shown. Invalid entries after
				// that point stay until a later pass.
				if (ControlItems.Count == maxVisibleRecentFilesCount)
					break;
			}

			//remove invalid files
			foreach (SellanexFile file in invalidFiles)
			{
				Remove(file);
			}

			//Update the screen tip, which is display the full path of the item.
			SetupScreenTip();
		}

		public void Save()
		{
			// An empty list never overwrites the saved file, and a list with no valid entries does
			// not either.
			if (files.Count == 0)
				return;

			int count = 0;

			System.Xml.XmlDocument xmlDoc = Helper.CreateXmlDocument();

			// Layout is Sellanex/RecentDocuments/Item, one full path per Item. Load reads every Item
			// element at any depth.
			System.Xml.XmlElement xmlRoot = xmlDoc.CreateElement("Sellanex");
			xmlDoc.AppendChild(xmlRoot);

			System.Xml.XmlElement xmlElem = xmlDoc.CreateElement("RecentDocuments");
			xmlRoot.AppendChild(xmlElem);

			foreach (SellanexFile file in files)
			{
				if (file.IsValid)
				{
					System.Xml.XmlElement xmlItem = xmlDoc.CreateElement("Item");
					xmlItem.InnerText = file.FullName;

					xmlElem.AppendChild(xmlItem);

					count++;
				}
			}

			if (count > 0)
				xmlDoc.Save(recentDocumentsPath);

		}

		/// <summary>
		/// Load the queue.
		/// </summary>
		public void Load()
		{
			//ok, we need to build up the queue from the file contents.
			//however, we only do this once per profile context.
			if (!loaded && File.Exists(recentDocumentsPath))
			{
				//load the XML document that comprises the recent document queue.
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(recentDocumentsPath);

				System.Xml.XmlNodeList nodes = xmlDoc.GetElementsByTagName("Item");
				foreach (System.Xml.XmlNode node in nodes)
				{
					SellanexFile file = new SellanexFile(node.InnerText);
					// A path is kept as a file if a file exists there, otherwise as a folder.
					// Paths that exist as neither are dropped.
					if (file.IsValid && !files.Contains(file))
					{
						files.Add(file);
					}
					else
					{
						var fileFolder = new SellanexFolder(node.InnerText);
						if (fileFolder.IsValid && !files.Contains(fileFolder))
							files.Add(fileFolder);
					}
					
					if (files.Count >= maxRecentsCount)
						break;
				}
			}
			
			// Set even when the file is missing, so the disk is read at most once.
			loaded = true;
		}
		
		public void Click(int index)
		{
			// Out-of-range indexes are ignored.
			if (index >= 0 && index < ControlItems.Count)
			{
				Elegant.Ui.RecentDocumentsControlItemClickEventArgs args = new Elegant.Ui.RecentDocumentsControlItemClickEventArgs(ControlItems[index]);			
				RecentDocumentsItem_Click(control, args);
				
				Global.RibbonMenu.Hide();
			}
		}

		/// <summary>
		/// Process the recent files
		/// </summary>
		/// <param name="key">key data</param>
		public void ProcessKey(System.Windows.Forms.Keys key)
		{
			// Maps key codes to 0-based item indexes, so either "1" key (digit or numpad) opens
			// the first item. The other call lands out of range and does nothing.
			Click((int) key - (int) System.Windows.Forms.Keys.D1);
			Click((int) key - (int) System.Windows.Forms.Keys.NumPad1);
		}
		#endregion Functions
	}
	
	public abstract class SelectorWrapper
	{
		/// <summary>
		/// One pending callback is shared by every selector. A new request replaces it, and it is
		/// cleared after one use.
		/// </summary>
		protected static SelectedCallback selectedCallback;
		
		static protected void OnSelectionDone(string[] items)
		{
			if (selectedCallback != null)
				selectedCallback(items);
			
			selectedCallback = null;
		}
		
		public static void SaveHistory()
		{
			if (FolderBrowser.History == null)
				return;
			
			// Each history folder goes to the front of the recent list. Folders that no longer
			// exist are dropped by Add.
			foreach (BaseItem item in FolderBrowser.History.Items)
			{
				Global.RecentFiles.Add(new SellanexFolder(item.ItemPath));
			}
		}
		
		public static void LoadHistory()
		{
			// Seeds the browser history from recent folders only when it is empty.
			if (FolderBrowser.History.Items.Count == 0)
			{
				System.Collections.ObjectModel.ReadOnlyCollection<string> dirList = Global.RecentFiles.QueryFolders();
				
				foreach (string dir in dirList)
					FolderBrowser.History.Add(new FolderItem(dir, null, null));
			}
		}
	}
	
	public class FilesSelectorWrapper : SelectorWrapper
	{
		protected static FilesSelector filesSelector;
		protected static FilesSelector FilesSelector
		{
			get
			{
				if (filesSelector == null)
				{
					// History is seeded before the first selector is built, and the same hidden
					// selector is reused afterwards.
					LoadHistory();
					
					filesSelector = new FilesSelector();
					filesSelector.Visible = false;
					filesSelector.FilesSelected += Files_Selected;
				}
				
				return filesSelector;
			}
		}
		
		protected static void Files_Selected(object sender, EventArgs e)
		{
			if (FilesSelector.MultiSelect)
				OnSelectionDone(filesSelector.FileNames);
			else
				OnSelectionDone(new string[] { filesSelector.FileName });
		}
			
		public static void GetFiles(string initialDirectory, string filter, bool multiSelect, SelectedCallback callback)
		{
			// A request while the selector is open is ignored and keeps the earlier callback.
			if (FilesSelector.Visible)
				return;
	
			FilesSelector.InitialDirectory = initialDirectory;
			FilesSelector.Filter = filter;
			FilesSelector.MultiSelect = multiSelect;
			selectedCallback = callback;
			
			FilesSelector.Show(Global.MainWindow);
		}
		
		public static void GetFiles(string filter, bool multiSelect, SelectedCallback callback)
		{
			GetFiles(Helper.MyDocuments, filter, multiSelect, callback);
		}
	}
	
	public class FolderSelectorWrapper : SelectorWrapper
	{
		protected static FolderSelector folderSelector;
		protected static FolderSelector FolderSelector
		{
			get
			{
				if (folderSelector == null)
				{
					LoadHistory();
					
					folderSelector = new FolderSelector();
					folderSelector.Visible = false;
					folderSelector.FolderSelected += Folder_Selected;
				}
				
				return folderSelector;
			}
		}
		
		protected static void Folder_Selected(object sender, EventArgs e)
		{
			OnSelectionDone(new string[] { folderSelector.SelectedFolder });
		}

		public static void GetFolder(SelectedCallback callback)
		{
			GetFolder(Helper.MyDocuments, callback);
		}
		public static void GetFolder(string initialDirectory, SelectedCallback callback)
		{
			// A request while the selector is open is ignored and keeps the earlier callback.
			if (FolderSelector.Visible)
				return;
			
			FolderSelector.InitialDirectory = initialDirectory;
			selectedCallback = callback;
			
			FolderSelector.Show(Global.MainWindow);
		}
	}
}
