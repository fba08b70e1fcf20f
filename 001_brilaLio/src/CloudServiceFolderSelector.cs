/*
 * Shows a cloud service's folders in a pop-up list and loads them on a background worker each time
 * the control becomes visible, Reload is pressed or Make New Folder is pressed.
 * StartLoadingFolders disables the inputs, marks a request as pending and calls StartWork. The
 * worker can first create a folder named by the search text, then reloads the folders and fills
 * the list through Invoke. On completion, a request still pending starts another run; otherwise
 * StopLoadingFolders restores the controls on the UI thread.
 */
using System;
using BrightIdeasSoftware;
using System.Windows.Forms;
using System.ComponentModel;

namespace brilaLio
{
	public partial class CloudServiceFolderSelector : UserControl
	{
		/// <summary>
		/// Worker whose bool argument says whether to create a folder before reloading.
		/// </summary>
		private System.ComponentModel.Custom.Generic.BackgroundWorker<bool> folderLoader;

		public CloudService Service
		{
			get;
			set;
		}

		/// <summary>
		/// Set when a load is requested and cleared when the worker starts it, so a request made
		/// while the worker is busy waits for the completed handler.
		/// </summary>
		bool TaskPending
		{
			get;
			set;
		}

		/// <summary>
		/// Argument kept for the pending run.
		/// </summary>
		bool MakeNewFolder
		{
			get;
			set;
		}

		string SearchText
		{
			get { return searchTextBox.Text; }
		}

		bool HasItems
		{
			get { return this.folderList.Items.Count > 0; }	
		}

		public CloudServiceFolderSelector(CloudService service)
		{
			// Must be invisible
			Visible = false;
			
			this.Service = service;
			this.InitializeComponent();	
			nameColumn.ImageIndex = 0;
			
			folderLoader = new System.ComponentModel.Custom.Generic.BackgroundWorker<bool>();
			folderLoader.DoWork += FolderLoader_DoWork;
			folderLoader.RunWorkerCompleted += FolderLoader_RunWorkerCompleted;			
		}		
		
		void CloseButton_Click(object sender, EventArgs e)
		{
			Hide();
			StopLoadingFolders();
		}

		void ShowGroup_CheckedChanged(object sender, EventArgs e)
		{
			// Rebuilding applies the change at once; groups come from each name's initial letter.
			folderList.ShowGroups = ((global::Elegant.Ui.CheckBox)sender).Checked;
			folderList.BuildList();
		}

		void searchTextBox_TextChanged(object sender, EventArgs e)
		{
			// The button needs service support, non-empty text and no folder matching the text
			// among the results; typing "Docs" while a "Docs" folder is shown keeps it disabled.
			var items = Service.SearchFolders(SearchText);
			folderList.SetObjects(items);
			
			makeNewFolderButton.Enabled = Service.SupportNewFolder && !String.IsNullOrEmpty(SearchText) 
											&& !Service.ContainsFolder(SearchText, items);		
		}

		void CancelLoading_Click(object sender, EventArgs e)
		{
			StopLoadingFolders();
		}

		void Reload_Click(object sender, EventArgs e)
		{
			StartLoadingFolders();
		}

		void StartLoadingFolders()
		{
			StartLoadingFolders(false);
		}

		void StartLoadingFolders(bool makeNewFolder)
		{			
			folderList.EmptyListMsg = String.Empty;
			folderList.ClearObjects();
			
			// Cancel remains the only live button while loading.
			okButton.Enabled = showGroup.Enabled = reload.Enabled
										= searchTextBox.Enabled = makeNewFolderButton.Enabled = false;			
			ShowLoadingComponents();
			
			TaskPending = true;
			MakeNewFolder = makeNewFolder;
			StartWork();
		}
		
		void StartWork()
		{
			// When busy, TaskPending stays true and FolderLoader_RunWorkerCompleted starts the
			// run.
			if (!folderLoader.IsBusy)
			{
				TaskPending = false;
				folderLoader.RunWorkerAsync(MakeNewFolder);
			}
		}

		void HideLoadingComponents()
		{
			loadingCircle.Hide();
			cancelLoading.Hide();
		}

		void ShowLoadingComponents()
		{
			loadingCircle.Show();
			cancelLoading.Show();	
			cancelLoading.Focus();
		}

		void StopLoadingFolders()
		{			
			if (folderLoader.IsBusy)
				folderLoader.CancelAsync();

			HideLoadingComponents();
			

			// The placeholder text shows only for an empty list.
			folderList.EmptyListMsg = HasItems ? String.Empty : "No folders";			
			folderList.Refresh();			

			showGroup.Enabled = HasItems;
			reload.Enabled = true;
			reload.Focus();
			searchTextBox.Enabled = HasItems;
			// Unlike the text handler, this checks against all of Service.Folders.
			makeNewFolderButton.Enabled = Service.SupportNewFolder && !String.IsNullOrEmpty(SearchText) 
										&& !Service.ContainsFolder(SearchText, Service.Folders);
			
			if (HasItems)
			{
				// Row 0 is selected first, then the service's saved folder.
				folderList.SelectedIndex = 0;
				folderList.SelectedObject = this.Service.SelectedFolder;
			}
		}
		
		/// <summary>
		/// The worker's body: makes the folder named in the search box when asked, reads the
		/// folders from the service again, and fills the list on the control's thread.
		/// </summary>
		void FolderLoader_DoWork(object sender, System.ComponentModel.Custom.Generic.DoWorkEventArgs<bool> e)
		{
			// Runs off the UI thread, so the search text is read through Invoke.
			if (e.Argument)
				Service.MakeNewFolder((string)this.Invoke(new Func<string>(() => SearchText)));

			Service.ReloadFolders();
			object[] folders = Service.Folders;
			// The array is taken on the worker thread and handed to the list on the control's
			// thread.
			this.Invoke(new MethodInvoker(() => folderList.SetObjects(folders)));
		}

		void FolderLoader_RunWorkerCompleted(object sender, System.ComponentModel.Custom.Generic.RunWorkerCompletedEventArgs<bool> e)
		{	
			// A request made during the run is started with the latest MakeNewFolder value;
			// otherwise the loading state ends.
			if (!TaskPending)
			{
				this.Invoke(new MethodInvoker(StopLoadingFolders));
				
				return;
			}
			
			StartWork();			
		}
		
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			
			// Loading starts on every show; hiding starts nothing.
			if (Visible)
			{
				StartLoadingFolders();				
			}
		}
		
		void MakeNewFolder_Click(object sender, EventArgs e)
		{
			StartLoadingFolders(true);
		}

		void FolderList_SelectionChanged(object sender, EventArgs e)
		{
			// A cleared selection leaves Service.SelectedFolder and the OK button as they were.
			if (folderList.SelectedObject != null)
			{
				Service.SelectedFolder = folderList.SelectedObject;
				okButton.Enabled = true;
			}
		}

		void okButton_Click(object sender, EventArgs e)
		{
			// The choice is already stored in Service.SelectedFolder by the selection handler.
			Hide();
			StopLoadingFolders();
		}
	}	
}
