/*
 * Lists action clip files from the clips directory in a two-column grid of name and description,
 * and shows only clips whose Page equals Global.CurrentPage. Load builds the fixed header row
 * once. LoadActionClips then clears the in-memory list, rescans the disk and rebuilds the rows
 * through ShowActionClips, which Search also uses with a filtered list. Every cell keeps its clip
 * in Tag; the editors, the hover controller, the key controller and the nested tool strip all
 * reach the clip through that Tag. Removing a row deletes the clip's file, drops it from the list
 * and removes the grid row, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevAge.Drawing;
using DevAge.Windows.Forms;
using NorroRel.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Selection;

using brilaLio.Properties;
using ToolTipText = SourceGrid.Cells.Controllers.ToolTipText;
using TextBox = SourceGrid.Cells.Editors.TextBox;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;
using Cell = SourceGrid.Cells.Cell;
using AutoSizeMode = SourceGrid.AutoSizeMode;
using Timer = System.Windows.Forms.Timer;

namespace brilaLio {
	/// <summary>
	/// Action clips grid.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	class ActionClipsGrid : SellanexGridBase<SellanexActionClip> {

		#region Columns

		/// <summary>
		/// Names of the action clips.
		/// </summary>
		public SellanexGridBase<SellanexActionClip>.SellanexGridColumnInfo Id;

		/// <summary>
		/// Action clips info.
		/// </summary>
		public SellanexGridBase<SellanexActionClip>.SellanexGridColumnInfo Info;

		/// <summary>
		/// Initializes columns.
		/// </summary>
		protected override void InitializeColumns() {
			// Each column gets a factory; AddActionClipRow runs every column's Create for a new
			// clip, and these factories write into row RowsCount-1, the row just inserted.
			Id = CreateColumn(280, Resources.ActionClipIdColumnName, Resources.ActionClipIdColumnDescription, CreateIDColumn);
			Info = CreateColumn(120, Resources.ActionClipInfoColumnName, Resources.ActionClipInfoColumnDescription, CreateInfoColumn);
		}

		#endregion

		#region Controllers

		/// <summary>
		/// A single editor instance serves every cell of its column; EditCell tells it which cell
		/// is being edited.
		/// </summary>
		private ActionClipDescriptionEditor descriptionCellEditor;

		private ActionClipNameEditor nameCellEditor;

		private KeyController keyController;

		private ToolTipText toolTip;

		/// <summary>
		/// Shared by all cells, so its one timer only ever tracks the cell the mouse entered last.
		/// </summary>
		private HoverPreviewController hoverPreviewController;

		#endregion

		/// <summary>
		/// Initializes controllers/editors.
		/// </summary>
		protected void InitializeControllersAndEditors() {
			descriptionCellEditor = new ActionClipDescriptionEditor();
			// With cell view properties off, the editor keeps editorFont instead of taking the
			// cell's font.
			descriptionCellEditor.UseCellViewProperties = false;
			descriptionCellEditor.Control.Font = editorFont;
			// This overrides the F2-only mode set in the editor's own constructor, so double-click
			// also starts editing.
			descriptionCellEditor.EditableMode = EditableMode.F2Key | EditableMode.DoubleClick;

			nameCellEditor = new ActionClipNameEditor();
			nameCellEditor.UseCellViewProperties = false;
			nameCellEditor.Control.Font = editorFont;
			nameCellEditor.EditableMode = EditableMode.F2Key | EditableMode.DoubleClick;

			toolTip = new ToolTipText();
			toolTip.ToolTipIcon = ToolTipIcon.Info;
			toolTip.ToolTipTitle = Resources.ActionClipCellTip;

			hoverPreviewController = new HoverPreviewController();

			keyController = new KeyController();
		}

		private List<SellanexActionClip> actionClipsList = new List<SellanexActionClip>();

		/// <summary>
		/// Gets the action clips.
		/// </summary>
		/// <value>The action clips.</value>
		public List<SellanexActionClip> ActionClipsList {
			get { return actionClipsList; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionClipsGrid"/> class.
		/// </summary>
		public ActionClipsGrid() {
			InitializeControllersAndEditors();
		}

		/// <summary>
		/// Call this method to load the grid.
		/// </summary>
		/// <remarks>
		/// This method is usually called only once after the grid is added 
		/// to a form.
		/// </remarks>
		public void Load() {
			// Row 0 is the fixed header, so data rows start at index 1; ExtractActionClipAtRow and
			// the remove paths rely on this.
			RowsCount = 1;
			FixedRows = 1;

			foreach (SellanexGridColumnInfo columnInfo in Columns) {
				CreateColumnHeader(columnInfo);
			}

			// The Id column keeps its 280 width instead of being resized to its content.
			Id.AutoSizeMode = AutoSizeMode.None;

			SelectionMode = GridSelectionMode.Row;
			// Multi-row selection feeds SelectedRowsIndex, which the Delete key and the remove
			// menu items read.
			Selection.EnableMultiSelection = true;
		}

		/// <summary>
		/// Call this method to show action clips.
		/// </summary>
		/// <remarks>
		/// This is usually called when the grid is about display action clips.
		/// </remarks>
		public void LoadActionClips() {
			// The clip list is read from disk again each time; clips added through AddActionClip
			// are on disk already.
			actionClipsList.Clear();
			FindActionClips();
			ShowActionClips(actionClipsList);
		}

		private void ShowActionClips(List<SellanexActionClip> actionClips) {
			// Drops every data row and keeps only the header, so each call rebuilds the rows from
			// the given list.
			Redim(1, ColumnsCount);
			foreach (SellanexActionClip actionClip in actionClips) {
				if (actionClip.Page == Global.CurrentPage) {
					AddActionClipRow(actionClip);
				}
			}

			// Id[0] is the header cell. A comparer picked from the sort menu is kept across
			// reloads and searches, but Sort(true) always sorts ascending.
			ColumnHeader header = (ColumnHeader)Id[0];
			if (header.SortComparer == null) {
				header.SortComparer = ActionClipOperationToolStrip.DefaultComparer;
			}
			header.Sort(true);
		}

		/// <summary>
		/// Appends to actionClipsList without clearing it; LoadActionClips clears the list first,
		/// so a call on its own would add every file a second time.
		/// </summary>
		public void FindActionClips() {
			string actionClipPath = SellanexActionClip.ActionClipsDir;
			// With 103 matching files, the first 100 in sorted order become clips and the
			// remaining 3 files are deleted from disk.
			int maxActionClipNumber = 100;

			// Find all action clip filenames.
			FileInfo[] fileInfos =
				Helper.FindFilesInDirectory(actionClipPath, SellanexActionClip.ActionClipFormat);

			// Sort by file names.
			Array.Sort(fileInfos, new FileInfoComparer());

			// The sort decides which files fall past the cap and get deleted.
			int cnt = 0;
			foreach (FileInfo fi in fileInfos) {
				cnt++;
				if (cnt <= maxActionClipNumber) {
					SellanexActionClip actionClip = new SellanexActionClip();
					actionClip.FullName = fi.FullName;
					actionClipsList.Add(actionClip);
				} else {
					// Remove some extra action clips.
					Helper.DeleteFile(fi.FullName);
				}
			}
		}

		/// <summary>
		/// No grid row is created here; the clip only shows after ShowActionClips runs again, for
		/// example through Search.
		/// </summary>
		public void AddActionClip(SellanexActionClip actionClip) {
			actionClipsList.Add(actionClip);
		}

		/// <summary>
		/// Adds an action clip row.
		/// </summary>
		/// <param name="actionClip">The action clip.</param>
		protected void AddActionClipRow(SellanexActionClip actionClip) {
			// RowsCount before the insert is the new row's index. With a header and two clips,
			// RowsCount is 3, so the row goes in at 3; afterwards RowsCount is 4 and the
			// factories' RowsCount-1 also points at 3.
			int row = RowsCount;
			Rows.Insert(row);
			Rows[row].Height = gridRowHeight;
			foreach (SellanexGridBase<SellanexActionClip>.SellanexGridColumnInfo columnInfo in Columns) {
				columnInfo.Create(actionClip);
			}
		}

		/// <summary>
		/// Creates a new cell for action clip.
		/// </summary>
		/// <param name="actionClip">The action clip.</param>
		/// <param name="text">The cell text.</param>
		/// <param name="toolTipText">The tooltip text.</param>
		/// <param name="editor">The editor.</param>
		/// <returns>The new cell.</returns>
		protected Cell CreateActionClipCell(SellanexActionClip actionClip, string text,
			string toolTipText, EditorBase editor) {
			Cell cell = new Cell(text);
			cell.View.Font = gridFont;
			// The Tag is the single link from a cell back to its clip for editors, controllers,
			// the tool strip and ExtractActionClipAtRow.
			cell.Tag = actionClip;
			cell.ToolTipText = toolTipText;
			cell.AddController(toolTip);
			cell.AddController(hoverPreviewController);
			cell.AddController(keyController);
			cell.Editor = editor;
			return cell;
		}

		protected Cell CreateActionClipNameCell(SellanexActionClip actionClip) {
			return CreateActionClipCell(actionClip, 
				actionClip.Name, actionClip.Name, nameCellEditor);
		}

		protected void CreateIDColumn(SellanexActionClip actionClip) {
			Id[RowsCount-1] = CreateActionClipNameCell(actionClip);
		}

		protected Cell CreateActionClipDescriptionCell(SellanexActionClip actionClip) {
			// Only the tooltip falls back to EmptyCellTip; the cell text stays the raw
			// description.
			string toolTipText = string.IsNullOrEmpty(actionClip.Description) ? Resources.EmptyCellTip : actionClip.Description;
			return CreateActionClipCell(actionClip, 
				actionClip.Description, toolTipText, descriptionCellEditor);
		}

		protected void CreateInfoColumn(SellanexActionClip actionClip) {
			Info[RowsCount-1] = CreateActionClipDescriptionCell(actionClip);
		}

		/// <summary>
		/// Extracts the action clip at a particular row.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <returns>The extract action clip.</returns>
		protected SellanexActionClip ExtractActionClipAtRow(int rowIndex) {
			// Row 0 is the header. RemoveRow uses the result without checking it, so callers must
			// pass an index from 1 to RowsCount-1.
			if (rowIndex < 1 || rowIndex >= RowsCount) {
				return null;
			}
			Cell cell = Id[rowIndex];
			return (SellanexActionClip)cell.Tag;
		}

		/// <summary>
		/// Removes the action clip at a particular row.
		/// </summary>
		/// <param name="rowIndex">The index of the row.</param>
		/// <remarks>
		/// The action clip will be deleted as well, So PLEASE take care of the call of this method.
		/// </remarks>
		protected void RemoveRow(int rowIndex) {
			// The clip is read before the row goes away, because the row's Id cell holds it; the
			// file is deleted, then the list entry, then the grid row.
			SellanexActionClip actionClip = ExtractActionClipAtRow (rowIndex);
			actionClip.Delete ();
			actionClipsList.Remove (actionClip);
			Rows.Remove(rowIndex);
		}

		private bool MatchActionClip(SellanexActionClip actionClip)
		{
			// A null or empty keyword matches every clip, so an empty search restores the full
			// list for the current page.
			if (string.IsNullOrEmpty(searchKeyword)) {
				return true;
			}
			// Case-insensitive substring match on either field; "walk" matches a clip named
			// "Walk_Cycle".
			return	actionClip.Name.IndexOf(searchKeyword, StringComparison.OrdinalIgnoreCase) != -1
				||	actionClip.Description.IndexOf(searchKeyword, StringComparison.OrdinalIgnoreCase) != -1
				;
		}

		private string searchKeyword;
		/// <summary>
		/// The keyword is kept in a field because MatchActionClip has to fit FindAll's one-argument
		/// predicate.
		/// </summary>
		public void Search(string keyword) {
			searchKeyword = keyword;
			List<SellanexActionClip> results = 
				actionClipsList.FindAll(MatchActionClip);
			ShowActionClips(results);
		}

		#region Inner

		/// <summary>
		/// Every member that touches the grid goes through cellContext, so it must be set through
		/// ActionClipsGridSelection_SelectionChanged or CellContext before a handler or
		/// UpdateToolStripButtons runs.
		/// </summary>
		internal class ActionClipOperationToolStrip : ToolStrip {
			/// <summary>
			/// These instances are shared by all tool strips; SortMenuItem_Click compares the
			/// header's comparer to them by reference to decide whether to reverse the order.
			/// </summary>
			private static ActionClipsGridRowByNameComparer byNameComparer = new ActionClipsGridRowByNameComparer();
			private static ActionClipsGridRowByTimeModifiedComparer byTimeModifiedComparer = new ActionClipsGridRowByTimeModifiedComparer();

			#region Buttons

			ToolStripButton editToolStripButton;
			
			ToolStripDropDownButton sortToolStripDropDownButton;
			ToolStripMenuItem sortByNameToolStripMenuItem;
			ToolStripMenuItem sortByTimeModifiedToolStripMenuItem;

			ToolStripDropDownButton removeToolStripDropDownButton;
			ToolStripMenuItem removeToolStripMenuItem;
			ToolStripMenuItem invertRemoveToolStripMenuItem;
			ToolStripMenuItem removeActionClipsBeforeToolStripMenuItem;
			ToolStripMenuItem removeActionClipsAfterToolStripMenuItem;
			ToolStripMenuItem removeAllActionClipsToolStripMenuItem;

			ToolStripLabel searchLabel;
			CueToolStripTextBox searchToolStripTextBox;

			#endregion

			/// <summary>
			/// Gets the action clips grid.
			/// </summary>
			/// <value>The action clips grid.</value>
			protected ActionClipsGrid ActionClipsGrid {
				get { return (ActionClipsGrid) cellContext.Grid; }
			}

			/// <summary>
			/// Gets the cell.
			/// </summary>
			/// <value>The cell.</value>
			protected Cell Cell {
				get { return (Cell) cellContext.Cell; }
			}

			/// <summary>
			/// Gets the current action clip.
			/// </summary>
			/// <value>The current action clip.</value>
			protected SellanexActionClip CurrentActionClip {
				get { return (SellanexActionClip) Cell.Tag; }
			}

			/// <summary>
			/// Gets the index of the current row.
			/// </summary>
			/// <value>Index of the current row.</value>
			protected int CurrentRowIndex {
				get { return cellContext.Position.Row; }
			}

			/// <summary>
			/// Gets the rows count.
			/// </summary>
			/// <value>The rows cout.</value>
			protected int RowsCount {
				get { return ActionClipsGrid.RowsCount; }
			}

			/// <summary>
			/// Snapshot taken when a remove item is clicked, so RemoveJudge and InvertRemoveJudge
			/// test rows against the selection as it was before any row was removed.
			/// </summary>
			private int[] selectedRowsIndex;

			public static IComparer DefaultComparer {
				get { return byNameComparer; }
			}

			/// <summary>
			/// Forwards to the text box's TextChanged, so subscribers are called on every keystroke
			/// and read SearchText themselves.
			/// </summary>
			public event EventHandler Searching {
				add { searchToolStripTextBox.TextBox.TextChanged += value; }
				remove { searchToolStripTextBox.TextBox.TextChanged -= value; }
			}

			public string SearchText {
				get { return searchToolStripTextBox.Text; }
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="ActionClipOperationToolStrip"/> class.
			/// </summary>
			public ActionClipOperationToolStrip() {
				InitializeComponent();
			}
			
			private void InitializeComponent() {
				this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
				this.sortToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
                this.sortByNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.sortByTimeModifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.removeToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
				this.removeToolStripMenuItem = new ToolStripMenuItem();
				this.invertRemoveToolStripMenuItem = new ToolStripMenuItem();
				this.removeActionClipsBeforeToolStripMenuItem = new ToolStripMenuItem();
				this.removeActionClipsAfterToolStripMenuItem = new ToolStripMenuItem();
				this.removeAllActionClipsToolStripMenuItem = new ToolStripMenuItem();
				this.searchLabel = new ToolStripLabel();
                this.searchToolStripTextBox = new CueToolStripTextBox();
				// 
				// ActionClipsOperationToolStrip
				// 
				this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
							          this.editToolStripButton,
							          this.sortToolStripDropDownButton,
							          this.removeToolStripDropDownButton,
							          this.searchLabel,
							          this.searchToolStripTextBox});
				// 
				// editToolStripButton
				// 
				this.editToolStripButton.Click += new EventHandler(EditToolStripButton_Click);
				this.editToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
				this.editToolStripButton.Image = global::brilaLio.Properties.Resources.EditActionClip;
				this.editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.editToolStripButton.Name = "editToolStripButton";
				this.editToolStripButton.Size = new System.Drawing.Size(23, 22);
				this.editToolStripButton.Text = "Edit";
				// 
				// sortToolStripDropDownButton
				// 
				this.sortToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
				this.sortToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
							          this.sortByNameToolStripMenuItem,
							          this.sortByTimeModifiedToolStripMenuItem});
				this.sortToolStripDropDownButton.Image = global::brilaLio.Properties.Resources.SortActionClips;
				this.sortToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.sortToolStripDropDownButton.Name = "sortToolStripDropDownButton";
				this.sortToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
				this.sortToolStripDropDownButton.Text = "Sort";
				// 
				// sortByNameToolStripMenuItem
				// 
				this.sortByNameToolStripMenuItem.Checked = true;
				this.sortByNameToolStripMenuItem.Click += new EventHandler(SortMenuItem_Click);
				this.sortByNameToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
				this.sortByNameToolStripMenuItem.Name = "sortByNameToolStripMenuItem";
				this.sortByNameToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
				this.sortByNameToolStripMenuItem.Tag = byNameComparer;
				this.sortByNameToolStripMenuItem.Text = "Sort by Name";
				// 
				// sortByTimeModifiedToolStripMenuItem
				// 
				this.sortByTimeModifiedToolStripMenuItem.Click += new EventHandler(SortMenuItem_Click);
				this.sortByTimeModifiedToolStripMenuItem.Name = "sortByTimeModifiedToolStripMenuItem";
				this.sortByTimeModifiedToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
				this.sortByTimeModifiedToolStripMenuItem.Tag = byTimeModifiedComparer;
				this.sortByTimeModifiedToolStripMenuItem.Text = "Sort by Time Modified";
				// 
				// removeToolStripDropDownButton
				// 
				this.removeToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
				this.removeToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
					this.removeToolStripMenuItem,
					this.invertRemoveToolStripMenuItem,
					this.removeActionClipsBeforeToolStripMenuItem,
					this.removeActionClipsAfterToolStripMenuItem,
					this.removeAllActionClipsToolStripMenuItem});
				this.removeToolStripDropDownButton.Image = global::brilaLio.Properties.Resources.Remove16;
				this.removeToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.removeToolStripDropDownButton.Name = "removeToolStripButton";
				this.removeToolStripDropDownButton.Size = new System.Drawing.Size(23, 22);
				this.removeToolStripDropDownButton.Text = "Remove";
				// 
				// removeToolStripMenuItem
				// 
				this.removeToolStripMenuItem.Click += new EventHandler(RemoveToolStripButton_Click);
				this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
				this.removeToolStripMenuItem.Size = new System.Drawing.Size(23, 22);
				this.removeToolStripMenuItem.Tag = new SellanexGridBase<SellanexActionClip>.RowJudge(RemoveJudge);
				this.removeToolStripMenuItem.Text = "Remove selected action clips";
				// 
				// invertRemoveToolStripMenuItem
				// 
				this.invertRemoveToolStripMenuItem.Click += new EventHandler(RemoveToolStripButton_Click);
				this.invertRemoveToolStripMenuItem.Name = "invertRemoveToolStripMenuItem";
				this.invertRemoveToolStripMenuItem.Size = new System.Drawing.Size(23, 22);
				this.invertRemoveToolStripMenuItem.Tag = new SellanexGridBase<SellanexActionClip>.RowJudge(InvertRemoveJudge);
				this.invertRemoveToolStripMenuItem.Text = "Remove unslected action clips";
				// 
				// removeActionClipsBeforeToolStripMenuItem
				// 
				this.removeActionClipsBeforeToolStripMenuItem.Click += new EventHandler(RemoveToolStripButton_Click);
				this.removeActionClipsBeforeToolStripMenuItem.Name = "removeActionClipsBeforeToolStripMenuItem";
				this.removeActionClipsBeforeToolStripMenuItem.Size = new System.Drawing.Size(23, 22);
				this.removeActionClipsBeforeToolStripMenuItem.Tag = new SellanexGridBase<SellanexActionClip>.RowJudge(RemoveActionClipsBeforeJudge);
				this.removeActionClipsBeforeToolStripMenuItem.Text = "Remove action clips before selection";
				// 
				// removeActionClipsAfterToolStripMenuItem
				// 
				this.removeActionClipsAfterToolStripMenuItem.Click += new EventHandler(RemoveToolStripButton_Click);
				this.removeActionClipsAfterToolStripMenuItem.Name = "removeActionClipsAfterToolStripMenuItem";
				this.removeActionClipsAfterToolStripMenuItem.Size = new System.Drawing.Size(23, 22);
				this.removeActionClipsAfterToolStripMenuItem.Tag = new SellanexGridBase<SellanexActionClip>.RowJudge(RemoveActionClipsAfterJudge);
				this.removeActionClipsAfterToolStripMenuItem.Text = "Remove action clips after selection";
				// 
				// removeAllActionClipsToolStripMenuItem
				// 
				this.removeAllActionClipsToolStripMenuItem.Click += new EventHandler(RemoveToolStripButton_Click);
				this.removeAllActionClipsToolStripMenuItem.Name = "removeAllActionClipsToolStripMenuItem";
				this.removeAllActionClipsToolStripMenuItem.Size = new System.Drawing.Size(23, 22);
				this.removeAllActionClipsToolStripMenuItem.Tag = new SellanexGridBase<SellanexActionClip>.RowJudge(RemoveAllActionClipsJudge);
				this.removeAllActionClipsToolStripMenuItem.Text = "Remove all action clips";
				// 
				// searchLabel
				// 
				this.searchLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
				this.searchLabel.Image = global::brilaLio.Properties.Resources.Search;
				//
				// searchToolStripTextBox
				//
				this.searchToolStripTextBox.Width = 84;
				this.searchToolStripTextBox.CueText = "Search";
			}

			/// <summary>
			/// Resets only the menu checks and the search text; the header's current comparer is
			/// left as it is.
			/// </summary>
			public void Reset() {
				sortByNameToolStripMenuItem.Checked = true;
				sortByTimeModifiedToolStripMenuItem.Checked = false;
				searchToolStripTextBox.Clear();
			}

			/// <summary>
			/// Updates tool strip buttons.
			/// </summary>
			public void UpdateToolStripButtons() {
				// Edit needs an active cell; the remove items need at least one selected row.
				bool hasAction = ActionClipsGrid.Selection.ActivePosition != Position.Empty;
				editToolStripButton.Enabled = hasAction;
				
				int[] selectedRows = ActionClipsGrid.SelectedRowsIndex;
				bool hasSelection = selectedRows.Length > 0;
				removeToolStripMenuItem.Enabled = hasSelection;
				invertRemoveToolStripMenuItem.Enabled = hasSelection;
				removeActionClipsBeforeToolStripMenuItem.Enabled =
					hasSelection;
				removeActionClipsAfterToolStripMenuItem.Enabled =
					hasSelection;

				// With RowsCount 6 (data rows 1 to 5) and selection [2, 5], "before" is enabled
				// because 2 > 1, and "after" is disabled because 5 is not < 5.
				if (hasSelection) {
					var firstIndex = selectedRows[0];
					removeActionClipsBeforeToolStripMenuItem.Enabled = firstIndex > 1;

					var lastIndex = selectedRows[selectedRows.Length - 1];
					removeActionClipsAfterToolStripMenuItem.Enabled = lastIndex < RowsCount - 1;
				}

				sortToolStripDropDownButton.Enabled = ActionClipsGrid.HasItems;

				removeAllActionClipsToolStripMenuItem.Enabled = ActionClipsGrid.HasItems;

				searchToolStripTextBox.Enabled = true;
			}

			private void RemoveRows(RowJudge judge) {
				ActionClipsGrid.RemoveRows(judge, RemoveRow);
			}

			/// <summary>
			/// Skips the header and out-of-range indices, so the grid's RemoveRow never gets a null
			/// clip.
			/// </summary>
			private void RemoveRow(int rowIndex) {
				if (rowIndex < 1 || rowIndex >= ActionClipsGrid.RowsCount) {
					return;
				}
				ActionClipsGrid.RemoveRow (rowIndex);
			}

			/// <summary>
			/// Starts editing for the current action clip.
			/// </summary>
			private void EditToolStripButton_Click(object sender, EventArgs e) {
				cellContext.StartEdit();
			}

			/// <summary>
			/// Sorts action clips.
			/// </summary>
			private void SortMenuItem_Click(object sender, EventArgs e) {
				ToolStripMenuItem item = (ToolStripMenuItem) sender;

				// Radio-style: only the clicked sort item stays checked.
				foreach (ToolStripMenuItem otherItem in sortToolStripDropDownButton.DropDown.Items) {
					otherItem.Checked = (sender == otherItem);
				}

				IComparer sortComparer = (IComparer) item.Tag;
				ColumnHeader header = (ColumnHeader) ActionClipsGrid.Id[0];
				bool sortValue = true;
				// If the specified comparer already in use,
				// change the sort style.
				if (header.SortComparer == sortComparer) {
					switch (header.SortStyle) {
					case HeaderSortStyle.Ascending:
						sortValue = false;
						break;
					case HeaderSortStyle.Descending:
						sortValue = true;
						break;
					}
				}
				header.SortComparer = sortComparer;
				header.Sort(sortValue);
			}

			private void RemoveToolStripButton_Click(object sender, EventArgs e) {
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				RowJudge judge = (RowJudge)item.Tag;
				// Taken before RemoveRows starts, because removals shift the row indices.
				selectedRowsIndex = ActionClipsGrid.SelectedRowsIndex;
				RemoveRows(judge);
				// The remaining rows have moved, so the old selection no longer points at the same
				// clips and is cleared.
				ActionClipsGrid.Selection.ResetSelection(false);
			}

			private bool RemoveJudge(int row, int removedRowsCnt, int rowsCnt) {
				return Array.IndexOf(selectedRowsIndex, row) != -1;
			}

			private bool InvertRemoveJudge(int row, int removedRowsCnt, int rowsCnt) {
				return Array.IndexOf(selectedRowsIndex, row) == -1;
			}

			/// <summary>
			/// Before and after are measured from the active cell's row in cellContext, not from
			/// the selected rows that UpdateToolStripButtons used to enable these items.
			/// </summary>
			private bool RemoveActionClipsBeforeJudge(int row, int removedRowsCnt, int rowsCnt) {
				return row < CurrentRowIndex;
			}

			private bool RemoveActionClipsAfterJudge(int row, int removedRowsCnt, int rowsCnt) {
				return row > CurrentRowIndex;
			}

			private bool RemoveAllActionClipsJudge(int row, int removedRowsCnt, int rowsCnt) {
				return true;
			}

			/// <summary>
			/// Called when action clip grid selection changes.
			/// </summary>
			public void ActionClipsGridSelection_SelectionChanged(object sender, RangeRegionChangedEventArgs e) {
				RowSelection selection = (RowSelection)sender;
				// A fresh context at the active position is what binds this tool strip to the
				// grid.
				cellContext = new CellContext(selection.Grid, selection.ActivePosition);
				UpdateToolStripButtons();
			}

			/// <summary>
			/// When this tool strip deactivates, hide the drop down items.
			/// </summary>
			public void HideDropDown() {
				sortToolStripDropDownButton.HideDropDown();
				removeToolStripDropDownButton.HideDropDown();
			}

			private SourceGrid.CellContext cellContext;
			public SourceGrid.CellContext CellContext { get { return cellContext; } set { cellContext = value; } }
		}

		/// <summary>
		/// Validates twice: Validating cancels to keep the editor open while the name is invalid,
		/// and TextChanged shows a balloon on every keystroke that leaves the name invalid. The
		/// base class also adds its own Validating check.
		/// </summary>
		protected class ActionClipNameEditor : FileNameEditor {

			public ActionClipNameEditor() {
				EditableMode = EditableMode.F2Key;
				Control.Validating += Control_Validating;
				Control.TextChanged += Control_TextChanged;
			}

			SellanexActionClip ActionClip {
				get {
					Cell cell = (Cell)EditCell;
					return (SellanexActionClip)cell.Tag;
				}
			}

			/// <summary>
			/// The path is plain concatenation of directory, typed text and extension, with no
			/// separator added.
			/// </summary>
			string ActionClipFileName {
				// The name is kept as typed: on a case-sensitive file system a lowercased name
				// would miss an existing clip file with capitals.
				get { return SellanexActionClip.ActionClipsDir + Control.Text
						+ SellanexActionClip.Extension; }
			}

			bool IsValidActionClipName {
				get {
					// Check valid name.
					if (!Helper.IsValidFileName(Control.Text)) {
						return false;
					}
					// Current text not exist or Text equals the cell tag's (action clip's) name.
					bool exists = File.Exists(ActionClipFileName);
					// An existing file is accepted when it is this clip's own file, compared
					// without regard to case, so retyping the current name or changing only its
					// case passes.
					return !exists || ActionClipFileName.Equals(ActionClip.FullName, StringComparison.OrdinalIgnoreCase);
				}
			}

			void Control_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
				e.Cancel = !IsValidActionClipName;
			}

			void Control_TextChanged(object sender, EventArgs e) {
				if (!IsValidActionClipName) {
					string msg = string.Empty;
					if (File.Exists(ActionClipFileName)) {
						// Action clip name already exists.
						msg = Resources.ActionClipNameAlreadyExists;
						// The {name} placeholder in the resource text is replaced with the typed
						// name.
						msg = msg.Replace("{name}", Control.Text);
					} else {
						msg = Resources.BadActionClipName;
					}
					Control.ShowBalloon(msg, Resources.Error, BalloonIcon.Exclamation);
				}
			}

			public override bool SetCellValue(CellContext cellContext, object p_NewValue) {
				Cell cell = (Cell)EditCell;
				SellanexActionClip actionClip = (SellanexActionClip)cell.Tag;
				// The new value comes from Control.Text and p_NewValue is ignored; the cell then
				// shows the clip's Name after the rename, not the typed text.
				actionClip.Rename(Control.Text, null);
				cell.Value = actionClip.Name;
				return true;
			}
		}

		protected class ActionClipDescriptionEditor : TextBox {
			public ActionClipDescriptionEditor()
				: base(typeof(string)) {
				EditableMode = EditableMode.F2Key;
			}

			public override bool SetCellValue(CellContext cellContext, object p_NewValue) {
				Cell cell = (Cell)EditCell;
				SellanexActionClip actionClip = (SellanexActionClip)cell.Tag;
				actionClip.Description = Control.Text;
				cell.Value = actionClip.Description;
				return true;
			}
		}

		protected class HoverPreviewController : ControllerBase {
			private Timer importActionClipTimer;

			/// <summary>
			/// Hover delay in milliseconds before a clip is imported.
			/// </summary>
			private int MouseHoverDelay = 300;

			public HoverPreviewController() {
				importActionClipTimer = new Timer();
				importActionClipTimer.Interval = MouseHoverDelay;
				importActionClipTimer.Tick += ImportActionClipTimer_Tick;
				// Leaves the timer idle. It only runs from OnMouseEnter until the first tick or
				// OnMouseLeave.
				importActionClipTimer.Enabled = true;
				importActionClipTimer.Stop();
			}

			public override void OnMouseEnter(CellContext sender, EventArgs e) {
				base.OnMouseEnter(sender, e);
				Cell cell = (Cell)sender.Cell;
				// Entering another cell replaces the pending cell and restarts the countdown, so
				// only a cell hovered for the full 300 ms is imported.
				importActionClipTimer.Tag = cell;
				importActionClipTimer.Start();
			}

			private void ImportActionClipTimer_Tick(object sender, EventArgs e) {
				// Stopping first makes the import happen once per hover instead of every 300 ms.
				importActionClipTimer.Stop();
				Cell cell = (Cell)importActionClipTimer.Tag;
				ActionClipsGrid grid = (ActionClipsGrid)cell.Grid;

				// Nothing is imported when the grid has been hidden since the hover began.
				if (!grid.Visible) {
					return;
				}

				SellanexActionClip actionClip = (SellanexActionClip)cell.Tag;
				actionClip.Import();
			}

			public override void OnMouseLeave(CellContext sender, EventArgs e) {
				importActionClipTimer.Stop();
				base.OnMouseLeave(sender, e);
			}
		}

		private class KeyController : ControllerBase {
			public override void OnKeyDown(CellContext sender, KeyEventArgs e) {
				base.OnKeyDown(sender, e);
				ActionClipsGrid grid = (ActionClipsGrid) sender.Grid;
				if (e.KeyCode == Keys.Delete) {
					int currRow = sender.Position.Row;
					// Delete removes the whole selection when the current row is part of it;
					// otherwise only that row. Like the toolstrip's remove, each row's clip leaves
					// the list and its file is deleted.
					if (grid.Selection.IsSelectedRow(currRow)) {
						// Snapshot taken before removing, because each removal shifts later row
						// indices.
						int[] selectedRows = grid.SelectedRowsIndex;
						grid.RemoveRows((row, removedRowsCnt, rowsCnt) => Array.IndexOf(selectedRows, row) != -1, grid.RemoveRow);
					} else {
						grid.RemoveRow(currRow);
					}
					grid.Selection.ResetSelection(false);
				} else if (e.KeyCode == Keys.A && e.Control && !e.Shift && !e.Alt) {
					grid.SelectAll();
				}
			}
		}

		#endregion
	}
}
