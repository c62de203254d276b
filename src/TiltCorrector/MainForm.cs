/*
 * Runs the main window of an image angle and offset correction tool. A folder drop or a saved list
 * file fills a shared list of correction items, which appear as grid rows and thumbnails. The user
 * adjusts the angle, offset and trim of one item in a zoomable preview. Analysis, output and
 * loading run on background tasks through small context objects that hold a cancel token and this
 * form. Grid row index and list index are used interchangeably, and keyboard shortcuts are
 * resolved by reflecting over the Keys fields of Settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;

namespace TiltCorrector {
	public sealed partial class MainForm : Form {
		#region "格納メソッド"
		/// <summary>
		/// Static list of accepted image extensions, filled once by the static constructor and used
		/// by both drag handlers through the Matches predicate of ExtensionHolder or
		/// FileItemContext.
		/// </summary>
		private static List<string> imageExtensions;
		/// <summary>
		/// Cell styles picked per cell in fileList_CellPainting; noCorrection is a default style,
		/// and each other one pairs a back color with a selection color so an item's state stays
		/// visible while its row is selected.
		/// </summary>
		private DataGridViewCellStyle noCorrection;
		private DataGridViewCellStyle AngleCorrect;
		private DataGridViewCellStyle PositionCorrect;
		private DataGridViewCellStyle Framed;
		private DataGridViewCellStyle Trimmed;
		private DataGridViewCellStyle Ignore;
		/// <summary>
		/// Preview state for the one item shown in previewBox: its image, location, size,
		/// magnification, work area and the item being edited as Current.
		/// </summary>
		private PreviewCanvas canvas;
		/// <summary>
		/// Which trim line or pan a left-button drag in the preview moves; set in MouseDown, used
		/// in MouseMove and reset to None in MouseUp.
		/// </summary>
		private DragPart dragPart;
		/// <summary>
		/// Mouse position at the last drag step; MouseMove resets it after each step, so every
		/// event applies only the distance moved since the previous one.
		/// </summary>
		private Point dragStart;
		/// <summary>
		/// Times the span from BeginProcessing to EndProcessing for the elapsed label.
		/// </summary>
		Stopwatch stopwatch = new Stopwatch();
		/// <summary>
		/// Builds the row styles that CellPainting reads. Angle, position and ignore styles use the
		/// same selection color as back color, so a selected row keeps its state color, while
		/// Framed and Trimmed get a stronger selection shade.
		/// </summary>
		public MainForm() {
			InitializeComponent();
			noCorrection = new DataGridViewCellStyle();
			AngleCorrect = new DataGridViewCellStyle(); AngleCorrect.BackColor = Color.LightPink; AngleCorrect.SelectionBackColor = Color.LightPink;
			PositionCorrect = new DataGridViewCellStyle(); PositionCorrect.BackColor = Color.LightGray; PositionCorrect.SelectionBackColor = Color.LightGray;
			Framed = new DataGridViewCellStyle(); Framed.BackColor = Color.PaleGreen; Framed.SelectionBackColor = Color.LimeGreen;
			Trimmed = new DataGridViewCellStyle(); Trimmed.BackColor = Color.LightCyan; Trimmed.SelectionBackColor = Color.LightSkyBlue;
			Ignore = new DataGridViewCellStyle(); Ignore.BackColor = Color.DimGray; Ignore.SelectionBackColor = Color.DimGray;
			DataGridViewComboBoxColumn dgvcbcDirection = (DataGridViewComboBoxColumn)fileList.Columns[directionColumn.Name];
			// Fills the direction combo column with every value of the Direction enum so cells can
			// bind to an item's direction.
			dgvcbcDirection.DataSource = System.Enum.GetValues(typeof(TiltCorrectorDLL.Direction));
			// The wheel handler is wired here in code, and AllowDrop lets the preview take the
			// same drops as the grid.
			previewBox.AllowDrop = true; previewBox.MouseWheel += new MouseEventHandler(previewBox_MouseWheel);
			canvas = new PreviewCanvas();
			// A null sender makes fileView_CheckedChanged apply the current view mode without
			// toggling the checkbox, so panels and enabled controls match it at start.
			fileView_CheckedChanged(null, null);
		}
		/// <summary>
		/// Creates the shared item list and the extension list once per process, before any form
		/// instance uses them.
		/// </summary>
		static MainForm() {
			correctionItems = new List<CorrectionItem>();
			imageExtensions = new List<string>() {
				StringDecoder.Decode("\u0011UOZX"), StringDecoder.Decode("\u0011UOX"), StringDecoder.Decode("\u0011KVY"),
				StringDecoder.Decode("\u0011KVYY"), StringDecoder.Decode("\u0011OQX"), StringDecoder.Decode("\u0011]RO")
			};
		}
		/// <summary>
		/// The key with its modifiers is matched against the Keys fields of Settings, and the field
		/// name picks the action. Keys that match no field go to the base handler. Matched keys
		/// return true, so the default dialog-key handling never sees them.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) {
			// Focus leaves the preview for the file list before the key is resolved.
			if (ActiveControl == previewBox) { fileList.Select(); }
			string keyName = ConvKeyData(keyData);
			// An empty name means ConvKeyData found no Settings field holding this key.
			if (keyName == "") { return base.ProcessDialogKey(keyData); }
			// Each decoded string is compared with a Settings field name. The handlers get this
			// form as sender, which is what makes accurate_CheckedChanged and
			// fileView_CheckedChanged flip their checkbox rather than only react to it.
			if (keyName == StringDecoder.Decode("KJMQsZYKtZF")) { turnLeft_Click(this, null); }
			else if (keyName == StringDecoder.Decode("KJMQmVXWKtZF")) { turnRight_Click(this, null); }
			else if (keyName == StringDecoder.Decode("JOpYYLZKtZF")) { upOffset_Click(this, null); }
			else if (keyName == StringDecoder.Decode("SZYKpYYLZKtZF")) { leftOffset_Click(this, null); }
			else if (keyName == StringDecoder.Decode("[PHQpYYLZKtZF")) { downOffset_Click(this, null); }
			else if (keyName == StringDecoder.Decode("MVXWKpYYLZKtZF")) { rightOffset_Click(this, null); }
			else if (keyName == StringDecoder.Decode("EPPRvQtZF")) { zoomIn_Click(this, null); }
			else if (keyName == StringDecoder.Decode("EPPRpJKtZF")) { zoomOut_Click(this, null); }
			else if (keyName == StringDecoder.Decode("^\\\\JM^KZtZF")) { accurate_CheckedChanged(this, null); }
			else if (keyName == StringDecoder.Decode("\\^Q\\ZSmZKPJ\\WtZF")) { cancelRetouch_Click(this, null); }
			else if (keyName == StringDecoder.Decode("MZKPJ\\WtZF")) { retouch_Click(this, null); }
			else if (keyName == StringDecoder.Decode("YVSZiVZHtZF")) { fileView_CheckedChanged(this, null); }
			else if (keyName == StringDecoder.Decode("OMZItZF")) { prev_Click(this, null); }
			else if (keyName == StringDecoder.Decode("QZGKtZF")) { next_Click(this, null); }
			else if (keyName == StringDecoder.Decode("OMZYZMZQ\\ZtZF")) { preference_Click(this, null); }
			return true;
		}
		/// <summary>
		/// Labels each Button and CheckBox in the control panel with its shortcut. Every such
		/// control needs a Settings field named after it plus a decoded suffix, which is read by
		/// reflection from Settings.Inst.
		/// </summary>
		void RefreshButtonText() {
			foreach (Control con in controlPanel.Controls) {
				if (con is Button || con is CheckBox) {
					FieldInfo fin = typeof(Settings).GetField(con.Name + StringDecoder.Decode("tZF"));
					// A stored value of 242 gets a fixed decoded label and skips the key-name
					// formatting.
					if ((int)fin.GetValue(Settings.Inst) == 242) { con.Text = StringDecoder.Decode("t^Q^"); continue; }
					// Without modifier bits, the label is the key's enum name with a decoded
					// fragment removed. With modifiers, only the modifier part is shown, so
					// Keys.Control | Keys.A labels the button "Control".
					if (((Keys)fin.GetValue(Settings.Inst) & Keys.Modifiers) == 0) {
						con.Text = fin.GetValue(Settings.Inst).ToString().Replace(StringDecoder.Decode("\u0013\u001FpZRKVS[Z"), "");
					} else {
						con.Text = ((Keys)fin.GetValue(Settings.Inst) & Keys.Modifiers).ToString();
					}
				}
			}
		}
		/// <summary>
		/// Reverse lookup for ProcessDialogKey. It returns the name of the first public Settings
		/// field of type Keys whose value equals the whole key, modifiers included, or an empty
		/// string when none does. If two fields hold the same key, the one reflection lists first
		/// wins.
		/// </summary>
		string ConvKeyData(Keys key) {
			foreach (FieldInfo fin in typeof(Settings).GetFields()) {
				// Fields of other types, such as colors or paths, are skipped so only shortcut
				// bindings can match.
				if (!(fin.GetValue(Settings.Inst) is Keys)) { continue; }
				if (key == (Keys)fin.GetValue(Settings.Inst)) { return fin.Name; }
			}
			return "";
		}
		#endregion
		#region "その他メソッド"
		/// <summary>
		/// Starts analysis of all items. The BatchContext carries the sender, args and this form,
		/// and its token source is hooked to the cancel button. Controls are disabled and the
		/// progress range is set before the work task starts, so progress never runs against an old
		/// maximum.
		/// </summary>
		void analyzeButton_Click(object sender, EventArgs e) {
			BatchContext context = new BatchContext();
			context.Sender = sender;
			context.Args = e;
			context.Owner = this;
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			// Invoke runs each delegate on the UI thread and waits, so both steps finish before
			// any task starts.
			Invoke(new MethodInvoker(BeginProcessing));
			Invoke(new MethodInvoker(ResetProgressForAnalyze));
			// Run does the work, and Completed is attached as a continuation that runs however the
			// task ends. MonitorProgress runs as its own task with the same token. The token given
			// to StartNew only stops a task that has not started yet.
			context.WorkTask = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			context.WorkTask.ContinueWith<object>(new Func<Task, object>(context.Completed));
			Task.Factory.StartNew(new Action(context.MonitorProgress), context.Cancellation.Token);
		}
		/// <summary>
		/// Starts output of all items through a ScanContext, with the same disable, progress and
		/// cancel wiring as analysis but no separate monitor task.
		/// </summary>
		void outputButton_Click(object sender, EventArgs e) {
			ScanContext context = new ScanContext();
			context.Owner = this;
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			Invoke(new MethodInvoker(BeginProcessing));
			Invoke(new MethodInvoker(ResetProgressForOutput));
			Task task = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			task.ContinueWith<object>(new Func<Task, object>(context.Completed));
		}
		/// <summary>
		/// Puts the form in its busy state: it restarts the stopwatch, disables every Button and
		/// CheckBox in both panels, detaches the drop handlers from grid, preview and thumbnails,
		/// and enables Cancel.
		/// </summary>
		void BeginProcessing() {
			stopwatch.Reset();
			stopwatch.Start();
			foreach (Control con in commandPanel.Controls) {
				if (con is Button || con is CheckBox) { con.Enabled = false; }
			}
			foreach (Control con in controlPanel.Controls) {
				if (con is Button || con is CheckBox) { con.Enabled = false; }
			}
			// Removing handlers that are not attached does nothing. EndProcessing adds them again
			// each time it runs, so it must run once per BeginProcessing, or each drop would be
			// handled more than once.
			fileList.DragEnter -= new DragEventHandler(File_DragEnter);
			fileList.DragDrop -= new DragEventHandler(File_DragDrop);
			previewBox.DragEnter -= new DragEventHandler(File_DragEnter);
			previewBox.DragDrop -= new DragEventHandler(File_DragDrop);
			thumbnailView.DragEnter -= new DragEventHandler(File_DragEnter);
			thumbnailView.DragDrop -= new DragEventHandler(File_DragDrop);
			cancelButton.Enabled = true;
		}
		/// <summary>
		/// Reverses BeginProcessing and shows the elapsed time.
		/// </summary>
		void EndProcessing() {
			foreach (Control con in commandPanel.Controls) {
				if (con is Button || con is CheckBox) { con.Enabled = true; }
			}
			foreach (Control con in controlPanel.Controls) {
				if (con is Button || con is CheckBox) { con.Enabled = true; }
			}
			fileList.DragEnter += new DragEventHandler(File_DragEnter);
			fileList.DragDrop += new DragEventHandler(File_DragDrop);
			previewBox.DragEnter += new DragEventHandler(File_DragEnter);
			previewBox.DragDrop += new DragEventHandler(File_DragDrop);
			thumbnailView.DragEnter += new DragEventHandler(File_DragEnter);
			thumbnailView.DragDrop += new DragEventHandler(File_DragDrop);
			cancelButton.Enabled = false;
			// The loop above re-enables the whole control panel, so this call re-applies the view
			// mode and file view disables the preview controls again.
			fileView_CheckedChanged(null, null);
			stopwatch.Stop();
			// Milliseconds become seconds as a double; for example, 2500 ms shows as 2.5 followed
			// by a decoded suffix.
			elapsedLabel.Text = stopwatch.ElapsedMilliseconds / 1000d + StringDecoder.Decode("\u001FLZ\\");
		}
		/// <summary>
		/// Accepts a drag only for a folder, or for exactly one file whose extension is in
		/// imageExtensions. Only the first path is tested for being a folder, so several paths with
		/// a folder first are accepted too.
		/// </summary>
		void File_DragEnter(object sender, DragEventArgs e) {
			ExtensionHolder holder = new ExtensionHolder();
			// The effect starts at None, so every early return rejects the drag.
			e.Effect = DragDropEffects.None;
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			if (files == null || files.Length == 0) { return; }
			if (Directory.Exists(files[0])) {
				e.Effect = DragDropEffects.All;
				return;
			}
			holder.Extension = Path.GetExtension(files[0]);
			// Files without an extension, and drags of more than one file, are rejected here.
			if (holder.Extension == StringDecoder.Decode("") || files.Length != 1) { return; }
			if (imageExtensions.Exists(new Predicate<string>(holder.Matches))) {
				e.Effect = DragDropEffects.All;
			}
		}
		/// <summary>
		/// Builds the file list from a drop and starts loading it on a background task. A dropped
		/// folder gives every file in it with an accepted extension. A dropped file gives every
		/// file in its folder with exactly the same extension string, compared case-sensitively.
		/// </summary>
		void File_DragDrop(object sender, DragEventArgs e) {
			FolderLoadContext context = new FolderLoadContext();
			context.Sender = sender;
			context.Args = e;
			context.Owner = this;
			string[] dropped = (string[])context.Args.Data.GetData(DataFormats.FileDrop, false);
			context.Files = new List<string>();
			if (Directory.Exists(dropped[0])) {
				// Only the top folder is listed; subfolders are not searched.
				foreach (string file in Directory.GetFiles(dropped[0], StringDecoder.Decode("\u0015"))) {
					FileItemContext fileItem = new FileItemContext();
					fileItem.Parent = context;
					fileItem.Extension = Path.GetExtension(file);
					if (imageExtensions.Exists(new Predicate<string>(fileItem.Matches))) {
						context.Files.Add(file);
					}
				}
				pathLabel.Text = dropped[0] + StringDecoder.Decode("c\u0017LJOOPMKZ[\u001FYVSZL\u0016");
			} else {
				foreach (string file in Directory.GetFiles(Path.GetDirectoryName(dropped[0]), StringDecoder.Decode("\u0015"))) {
					if (Path.GetExtension(file) == Path.GetExtension(dropped[0])) {
						context.Files.Add(file);
					}
				}
				pathLabel.Text = Path.GetDirectoryName(dropped[0]) + StringDecoder.Decode("c\u0015") + Path.GetExtension(dropped[0]);
			}
			// Sorted by full path, so grid order does not depend on the order the file system
			// returns.
			context.Files.Sort();
			// When Licensed is false, indices above 20 are removed from the end, leaving at most
			// 21 files; 30 files keep indices 0 to 20. The message shows whenever the flag is
			// false, even with fewer files.
			if (!Settings.Inst.Licensed) {
				for (int index = context.Files.Count - 1; index > 20; index--) {
					context.Files.Remove(context.Files[index]);
				}
				MessageBox.Show(StringDecoder.Decode("sP^[\u001FPQSF\u001FYVMLK\u001F\r\u000F\u001FYVSZL\u001F[JMVQX\u001FKMV^S\u0011\u001FoSZ^LZ\u001F]JF\u001F^\u001FSV\\ZQLZ\u0011"));
			}
			// Old items, thumbnails and the grid binding are cleared before the empty check, so a
			// drop with no images leaves an empty list.
			correctionItems.Clear();
			thumbnailView.Clear();
			thumbnailImages.Images.Clear();
			itemBindingSource.DataSource = null;
			if (context.Files.Count == 0) { return; }
			// Progress counts one step per file.
			progressBar.Maximum = context.Files.Count;
			progressBar.Value = progressBar.Minimum = 0;
			BeginProcessing();
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			// Thumbnails keep the first image's aspect ratio. Width is ThumbSize, and height is
			// ThumbSize times height over width in integer math, so 120 for a 3000 by 4000 image
			// gives 120 by 160. Every thumbnail uses this size, whatever its own ratio.
			using (Image first = Image.FromFile(context.Files[0])) {
				context.ThumbSize = new Size(Settings.Inst.ThumbSize, Settings.Inst.ThumbSize * first.Height / first.Width);
			}
			thumbnailImages.ImageSize = context.ThumbSize;
			// Same task pattern as analysis: Run, a Completed continuation, and a MonitorProgress
			// task sharing the token.
			context.WorkTask = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			context.WorkTask.ContinueWith<object>(new Func<Task, object>(context.Completed));
			Task.Factory.StartNew(new Action(context.MonitorProgress), context.Cancellation.Token);
		}
		/// <summary>
		/// Derives the output folder from the folder of the first item, so the list must not be
		/// empty. By default it is a folder named after the source folder plus a decoded suffix
		/// under OutputPath. Two special OutputPath values place it beside the source folder or
		/// inside it instead.
		/// </summary>
		string CreateOutputFolder() {
			string sourceFolder = Path.GetDirectoryName(correctionItems[0].GetFilePath());
			string outputFolder = Path.Combine(Settings.Inst.OutputPath, Path.GetFileName(sourceFolder) + StringDecoder.Decode("`pJKOJK"));
			if (Settings.Inst.OutputPath == StringDecoder.Decode("l~rz")) {
				outputFolder = sourceFolder + StringDecoder.Decode("`pJKOJK");
			}
			if (Settings.Inst.OutputPath == StringDecoder.Decode("lj}")) {
				outputFolder = Path.Combine(sourceFolder, StringDecoder.Decode("pJKOJK"));
			}
			// A failure to create the folder is shown but not rethrown, and the path is still
			// returned.
			try {
				Directory.CreateDirectory(outputFolder);
			} catch (Exception ex) {
				MessageBox.Show(StringDecoder.Decode("|^QQPK\u001F^\\\\ZLL\u001F[VMZ\\KPMF\u0005\u001F") + ex.ToString(), StringDecoder.Decode("kVSK|PMMZ\\KPM\u001FzMMPM"));
			}
			return outputFolder;
		}
		/// <summary>
		/// Analyze and output over all items use the item count as maximum; the selected-row
		/// variants below use the number of selected rows.
		/// </summary>
		void ResetProgressForAnalyze() {
			progressBar.Maximum = correctionItems.Count;
			progressBar.Value = progressBar.Minimum = 0;
		}
		void ResetProgressForOutput() {
			progressBar.Maximum = correctionItems.Count;
			progressBar.Value = progressBar.Minimum = 0;
		}
		void ResetProgressForOutputSelected() {
			progressBar.Maximum = fileList.SelectedRows.Count;
			progressBar.Value = progressBar.Minimum = 0;
		}
		void ResetProgressForAnalyzeSelected() {
			progressBar.Maximum = fileList.SelectedRows.Count;
			progressBar.Value = progressBar.Minimum = 0;
		}
		#endregion
		#region "イベントハンドラ"
		/// <summary>
		/// Entering a cell of the direction column sends a decoded key sequence to the grid through
		/// SendKeys.
		/// </summary>
		private void fileList_CellEnter(object sender, DataGridViewCellEventArgs e) {
			DataGridViewColumn column = ((DataGridView)sender).Columns[e.ColumnIndex];
			if (column.Name == directionColumn.Name && column is DataGridViewComboBoxColumn) {
				SendKeys.Send(StringDecoder.Decode("Dy\u000BB"));
			}
		}
		/// <summary>
		/// Picks each cell's style from its item's state, and the first match wins. The order is
		/// Ignored, Locked, Flagged on the name column, Framed direction, Trimmed on the name and
		/// angle columns, AngleChanged on the angle column, and otherwise noCorrection. A
		/// column-limited rule that does not apply falls through, so a Flagged, Framed item shows
		/// Framed on its other columns.
		/// </summary>
		private void fileList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
			// Header cells have negative indices and keep their default painting.
			if (e.ColumnIndex < 0 || e.RowIndex < 0) { return; }
			// The row index is used directly as the list index, so grid rows must be in
			// correctionItems order.
			CorrectionItem item = correctionItems[e.RowIndex];
			DataGridViewCell cell = fileList[e.ColumnIndex, e.RowIndex];
			string columnName = fileList.Columns[e.ColumnIndex].Name;
			if (item.Ignored) {
				cell.Style = Ignore;
			} else if (item.Locked) {
				cell.Style = PositionCorrect;
			} else if (item.Flagged && columnName == filenameColumn.Name) {
				cell.Style = AngleCorrect;
			} else if (item.GetDirection() == TiltCorrectorDLL.Direction.Framed) {
				cell.Style = Framed;
			} else if (item.Trimmed && (columnName == filenameColumn.Name || columnName == angleColumn.Name)) {
				cell.Style = Trimmed;
			} else if (item.AngleChanged && columnName == angleColumn.Name) {
				cell.Style = AngleCorrect;
			} else {
				cell.Style = noCorrection;
			}
		}
		/// <summary>
		/// Opens the row menu on a right-click of an already selected row. Check marks come from
		/// the clicked row and turn Indeterminate when any selected row differs. Menu items are
		/// then disabled by position for ignored or locked selections.
		/// </summary>
		private void fileList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
			if (e.Button != MouseButtons.Right) { return; }
			if (e.ColumnIndex < 0 || e.RowIndex < 0 || !fileList.SelectedRows.Contains(fileList.Rows[e.RowIndex])) { return; }
			// Commits any pending cell edit so item values are current before the menu acts on
			// them.
			fileList.EndEdit();
			foreach (ToolStripMenuItem menuItem in rowContextMenu.Items) {
				menuItem.Enabled = true;
			}
			lockMenuItem.Checked = correctionItems[e.RowIndex].Locked;
			ignoreMenuItem.Checked = correctionItems[e.RowIndex].Ignored;
			foreach (DataGridViewRow row in fileList.SelectedRows) {
				if (correctionItems[e.RowIndex].Locked != correctionItems[row.Index].Locked) {
					lockMenuItem.CheckState = CheckState.Indeterminate;
				}
				if (correctionItems[e.RowIndex].Ignored != correctionItems[row.Index].Ignored) {
					ignoreMenuItem.CheckState = CheckState.Indeterminate;
				}
			}
			// Indeterminate counts as set, so one ignored row in a mixed selection disables items
			// 0, 2, 3 and 4. A fully or partly locked selection disables items 2 and 3.
			if (ignoreMenuItem.CheckState != CheckState.Unchecked) {
				rowContextMenu.Items[0].Enabled = false;
				rowContextMenu.Items[2].Enabled = false;
				rowContextMenu.Items[3].Enabled = false;
				rowContextMenu.Items[4].Enabled = false;
			} else if (lockMenuItem.CheckState != CheckState.Unchecked) {
				rowContextMenu.Items[2].Enabled = false;
				rowContextMenu.Items[3].Enabled = false;
			}
			rowContextMenu.Show(Control.MousePosition);
		}
		/// <summary>
		/// In file view, the grid selection is copied to the thumbnails and the first selected one
		/// is scrolled into view. In preview mode, the first selected item is loaded into the
		/// canvas unless it is already Current.
		/// </summary>
		private void fileList_SelectionChanged(object sender, EventArgs e) {
			if (fileView.Checked) {
				foreach (DataGridViewRow row in fileList.Rows) {
					thumbnailView.Items[row.Index].Selected = row.Selected;
				}
				if (fileList.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0) { return; }
				thumbnailView.EnsureVisible(fileList.SelectedRows[0].Index);
				thumbnailView.Focus();
				return;
			}
			if (fileList.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0) { return; }
			// Skipping an item already shown keeps its current zoom and pan.
			if (canvas.Current == correctionItems[fileList.SelectedRows[0].Index]) { return; }
			canvas.SetItem(correctionItems[fileList.SelectedRows[0].Index]);
			// Fits the image to the box width, then shrinks it if it is still too tall: a 500 px
			// high image in a 400 px box multiplies Magnification by 0.8.
			canvas.ImageWidth = previewBox.Width;
			if (canvas.ImageHeight > previewBox.Height) { canvas.Magnification *= (double)previewBox.Height / canvas.ImageHeight; }
			previewBox.Invalidate();
		}
		/// <summary>
		/// Applies the menu's checked state to every selected row.
		/// </summary>
		private void lockMenuItem_Click(object sender, EventArgs e) {
			foreach (DataGridViewRow row in fileList.SelectedRows) {
				correctionItems[row.Index].Locked = lockMenuItem.Checked;
			}
		}
		private void ignoreMenuItem_Click(object sender, EventArgs e) {
			foreach (DataGridViewRow row in fileList.SelectedRows) {
				correctionItems[row.Index].Ignored = ignoreMenuItem.Checked;
			}
		}
		/// <summary>
		/// Resets every selected item to zero angle and offset, clears its Trimmed and AngleChanged
		/// flags, and sets a frame covering 0 to 100 on both axes, the same percent range the trims
		/// use. Locked, Ignored and Flagged stay as they were.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e) {
			foreach (DataGridViewRow row in fileList.SelectedRows) {
				CorrectionItem item = correctionItems[row.Index];
				item.SetCorrection(0f, new PointF(0f, 0f));
				item.Trimmed = false;
				item.AngleChanged = false;
				item.TrimTopLeft = new PointF(0f, 0f);
				item.TrimBottomRight = new PointF(0f, 0f);
				item.Frame = new RectangleF(0f, 0f, 100f, 100f);
				// Refresh, Recalculate and Invalidate run inside the loop, once per selected row.
				fileList.Refresh();
				canvas.Recalculate();
				previewBox.Invalidate();
			}
		}
		/// <summary>
		/// Outputs only the selected rows through a RetouchContext; progress runs from zero to the
		/// selected-row count.
		/// </summary>
		private void outputMenuItem_Click(object sender, EventArgs e) {
			RetouchContext context = new RetouchContext();
			context.Owner = this;
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			Invoke(new MethodInvoker(BeginProcessing));
			Invoke(new MethodInvoker(ResetProgressForOutputSelected));
			Task task = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			task.ContinueWith<object>(new Func<Task, object>(context.Completed));
		}
		/// <summary>
		/// Analyzes only the selected rows through a ProcessContext, with the same task pattern as
		/// analyzeButton_Click.
		/// </summary>
		private void analyzeMenuItem_Click(object sender, EventArgs e) {
			ProcessContext context = new ProcessContext();
			context.Sender = sender;
			context.Args = e;
			context.Owner = this;
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			Invoke(new MethodInvoker(BeginProcessing));
			Invoke(new MethodInvoker(ResetProgressForAnalyzeSelected));
			context.WorkTask = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			context.WorkTask.ContinueWith<object>(new Func<Task, object>(context.Completed));
			Task.Factory.StartNew(new Action(context.MonitorProgress), context.Cancellation.Token);
		}
		/// <summary>
		/// Loads a list written by saveToolStripButton_Click. The first line becomes the path label
		/// and each further line becomes one item. The list is replaced and sorted, and thumbnails
		/// are built on a background task. A file with no item lines leaves an empty list.
		/// </summary>
		private void openToolStripButton_Click(object sender, EventArgs e) {
			LoadContext context = new LoadContext();
			context.Owner = this;
			if (openFileDialog.ShowDialog() != DialogResult.OK) { return; }
			// index tracks the item just added, since list and lines grow together.
			int index = 0;
			correctionItems.Clear();
			thumbnailView.Clear();
			thumbnailImages.Images.Clear();
			itemBindingSource.DataSource = null;
			using (StreamReader reader = new StreamReader(openFileDialog.FileName)) {
				pathLabel.Text = reader.ReadLine();
				string line;
				while ((line = reader.ReadLine()) != null) {
					// Fields are: 0 path, 1 direction name, 2 angle, 3 and 4 offset, and 5 to 9
					// the Locked, Ignored, Flagged, AngleChanged and Trimmed flags. Fields 10 to
					// 13 hold the trim corners and 14 to 17 the frame. Lines of 10, 14 or 18
					// fields are read, and absent trim or frame values keep the item's defaults.
					// Numbers parse with the current culture, as the save writes them.
					string[] values = line.Split(',');
					correctionItems.Add(new CorrectionItem(values[0], Settings.Inst, false));
					CorrectionItem item = correctionItems[index];
					item.SetDirection((TiltCorrectorDLL.Direction)Enum.Parse(typeof(TiltCorrectorDLL.Direction), values[1]));
					item.SetCorrection(float.Parse(values[2]), new PointF(float.Parse(values[3]), float.Parse(values[4])));
					item.Locked = bool.Parse(values[5]);
					item.Ignored = bool.Parse(values[6]);
					item.Flagged = bool.Parse(values[7]);
					item.AngleChanged = bool.Parse(values[8]);
					item.Trimmed = bool.Parse(values[9]);
					if (values.Length > 10) {
						item.TrimTopLeft = new PointF(float.Parse(values[10]), float.Parse(values[11]));
						item.TrimBottomRight = new PointF(float.Parse(values[12]), float.Parse(values[13]));
					}
					if (values.Length > 14) {
						item.Frame.Location = new PointF(float.Parse(values[14]), float.Parse(values[15]));
						item.Frame.Size = new SizeF(float.Parse(values[16]), float.Parse(values[17]));
					}
					index++;
				}
			}
			// Sorting is by file name after loading, so grid order can differ from line order in
			// the file.
			correctionItems = correctionItems.OrderBy(item => item.GetFileName()).ToList();
			if (correctionItems.Count == 0) { return; }
			progressBar.Maximum = correctionItems.Count;
			progressBar.Value = progressBar.Minimum = 0;
			context.Cancellation = new CancellationTokenSource();
			cancelButton.Click += new EventHandler(context.CancelButton_Click);
			BeginProcessing();
			// Thumbnail size follows the first item's aspect ratio, as in File_DragDrop.
			using (Image first = Image.FromFile(correctionItems[0].GetFilePath())) {
				context.ThumbSize = new Size(Settings.Inst.ThumbSize, Settings.Inst.ThumbSize * first.Height / first.Width);
			}
			thumbnailImages.ImageSize = context.ThumbSize;
			Task task = Task.Factory.StartNew(new Action(context.Run), context.Cancellation.Token);
			task.ContinueWith<object>(new Func<Task, object>(context.Completed));
		}
		/// <summary>
		/// Writes the header line, then one line per grid row with the 18 comma-separated fields
		/// that openToolStripButton_Click reads back. Numbers use the current culture's formatting.
		/// </summary>
		private void saveToolStripButton_Click(object sender, EventArgs e) {
			if (saveFileDialog.ShowDialog() != DialogResult.OK) { return; }
			using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName)) {
				writer.WriteLine(pathLabel.Text);
				for (int row = 0; row < fileList.RowCount; row++) {
					CorrectionItem item = correctionItems[row];
					writer.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17}",
						item.GetFilePath(), item.GetDirection(), item.GetAngle(),
						item.GetOffset().X, item.GetOffset().Y,
						item.Locked, item.Ignored, item.Flagged, item.AngleChanged, item.Trimmed,
						item.TrimTopLeft.X, item.TrimTopLeft.Y, item.TrimBottomRight.X, item.TrimBottomRight.Y,
						item.Frame.Location.X, item.Frame.Location.Y, item.Frame.Size.Width, item.Frame.Size.Height);
				}
			}
		}
		/// <summary>
		/// A right press hands control to the canvas. A left press picks what the drag will move by
		/// testing the four trim lines within 2 px, checked left, right, top, bottom in that order;
		/// anywhere else it pans.
		/// </summary>
		private void previewBox_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				canvas.BeginRightDrag(e.Location);
				return;
			}
			// Trims are percentages of the drawn image, with bottom-right measured from the far
			// edge. With ImageLocation.X 10 and width 500, a top-left X of 10 gives left 60, and a
			// bottom-right X of 20 gives right 10 + 500 * 80 / 100 = 410.
			int left = (int)(canvas.ImageLocation.X + canvas.ImageWidth * canvas.Current.GetTrimTopLeft().X / 100f);
			int right = (int)(canvas.ImageLocation.X + canvas.ImageWidth * (100f - canvas.Current.GetTrimBottomRight().X) / 100f);
			int top = (int)(canvas.ImageLocation.Y + canvas.ImageHeight * canvas.Current.GetTrimTopLeft().Y / 100f);
			int bottom = (int)(canvas.ImageLocation.Y + canvas.ImageHeight * (100f - canvas.Current.GetTrimBottomRight().Y) / 100f);
			if (e.Location.X >= left - 2 && e.Location.X <= left + 2) {
				dragPart = DragPart.TrimLeft;
			} else if (e.Location.X >= right - 2 && e.Location.X <= right + 2) {
				dragPart = DragPart.TrimRight;
			} else if (e.Location.Y >= top - 2 && e.Location.Y <= top + 2) {
				dragPart = DragPart.TrimTop;
			} else if (e.Location.Y >= bottom - 2 && e.Location.Y <= bottom + 2) {
				dragPart = DragPart.TrimBottom;
			} else {
				dragPart = DragPart.Pan;
			}
			dragStart = e.Location;
		}
		/// <summary>
		/// Clearing dragPart ends any left drag, so later moves with no button pressed do not
		/// change the image.
		/// </summary>
		private void previewBox_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				canvas.EndRightDrag();
			}
			previewBox.Invalidate();
			dragPart = DragPart.None;
		}
		/// <summary>
		/// Sets a resize cursor near a trim line, then applies the current drag step. The
		/// horizontal-edge test runs second, so near a corner the north-south cursor wins.
		/// </summary>
		private void previewBox_MouseMove(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				canvas.ContinueRightDrag(e.Location);
				previewBox.Invalidate();
				return;
			}
			int left = (int)(canvas.ImageLocation.X + canvas.ImageWidth * canvas.Current.GetTrimTopLeft().X / 100f);
			int right = (int)(canvas.ImageLocation.X + canvas.ImageWidth * (100f - canvas.Current.GetTrimBottomRight().X) / 100f);
			int top = (int)(canvas.ImageLocation.Y + canvas.ImageHeight * canvas.Current.GetTrimTopLeft().Y / 100f);
			int bottom = (int)(canvas.ImageLocation.Y + canvas.ImageHeight * (100f - canvas.Current.GetTrimBottomRight().Y) / 100f);
			if ((e.Location.X >= left - 2 && e.Location.X <= left + 2) || (e.Location.X >= right - 2 && e.Location.X <= right + 2)) {
				Cursor.Current = Cursors.SizeWE;
			}
			if ((e.Location.Y >= top - 2 && e.Location.Y <= top + 2) || (e.Location.Y >= bottom - 2 && e.Location.Y <= bottom + 2)) {
				Cursor.Current = Cursors.SizeNS;
			}
			// Pixel movement becomes a percent of the drawn size: 5 px on a 500 px wide image
			// moves a trim by 1. Right and bottom trims count from the far edge, so they are
			// subtracted, and dragging right shrinks the right trim.
			switch (dragPart) {
				case DragPart.Pan:
					canvas.ImageLocation += (Size)e.Location - (Size)dragStart;
					break;
				case DragPart.TrimLeft:
					canvas.Current.TrimTopLeft += new SizeF((float)(e.Location.X - dragStart.X) / canvas.ImageWidth * 100f, 0f);
					break;
				case DragPart.TrimTop:
					canvas.Current.TrimTopLeft += new SizeF(0f, (float)(e.Location.Y - dragStart.Y) / canvas.ImageHeight * 100f);
					break;
				case DragPart.TrimRight:
					canvas.Current.TrimBottomRight -= new SizeF((float)(e.Location.X - dragStart.X) / canvas.ImageWidth * 100f, 0f);
					break;
				case DragPart.TrimBottom:
					canvas.Current.TrimBottomRight -= new SizeF(0f, (float)(e.Location.Y - dragStart.Y) / canvas.ImageHeight * 100f);
					break;
				// None means no left drag, so nothing is redrawn and dragStart stays put.
				default:
					return;
			}
			previewBox.Invalidate();
			dragStart = e.Location;
		}
		/// <summary>
		/// Draws the image at the canvas position and size, then the work area. With the grid box
		/// checked, it adds grid lines every GridSpacing pixels from the image's top-left, two
		/// center lines and the four trim lines. With the box unchecked, trim lines are not drawn.
		/// GridSpacing must be positive for the grid loops to end.
		/// </summary>
		private void previewBox_Paint(object sender, PaintEventArgs e) {
			if (canvas.GetImage() == null) { return; }
			Graphics graphics = e.Graphics;
			Point location = canvas.ImageLocation;
			int width = canvas.ImageWidth;
			int height = canvas.ImageHeight;
			graphics.DrawImage(canvas.GetImage(), location.X, location.Y, width, height);
			Pen pen = new Pen(Settings.Inst.WorkAreaColor);
			graphics.DrawRectangle(pen, Rectangle.Round(canvas.WorkArea));
			pen.Dispose();
			if (!GridCheckBox.Checked) { return; }
			pen = new Pen(Settings.Inst.GridColor);
			for (int x = 0; x < width; x += GridSpacing.Value) {
				graphics.DrawLine(pen, location.X + x, location.Y, location.X + x, location.Y + height);
			}
			for (int y = 0; y < height; y += GridSpacing.Value) {
				graphics.DrawLine(pen, location.X, location.Y + y, location.X + width, location.Y + y);
			}
			pen.Dispose();
			pen = new Pen(Settings.Inst.CenterLineColor);
			graphics.DrawLine(pen, location.X + width / 2, location.Y, location.X + width / 2, location.Y + height);
			graphics.DrawLine(pen, location.X, location.Y + height / 2, location.X + width, location.Y + height / 2);
			pen.Dispose();
			pen = new Pen(Settings.Inst.TrimGridColor);
			// Trim lines use the same percent-to-pixel mapping as the mouse hit test, so the drawn
			// line is the one that can be grabbed.
			float trimLeft = location.X + width * canvas.Current.GetTrimTopLeft().X / 100f;
			float trimTop = location.Y + height * canvas.Current.GetTrimTopLeft().Y / 100f;
			float trimRight = location.X + width * (100f - canvas.Current.GetTrimBottomRight().X) / 100f;
			float trimBottom = location.Y + height * (100f - canvas.Current.GetTrimBottomRight().Y) / 100f;
			graphics.DrawLine(pen, trimLeft, location.Y, trimLeft, location.Y + height);
			graphics.DrawLine(pen, location.X, trimTop, location.X + width, trimTop);
			graphics.DrawLine(pen, trimRight, location.Y, trimRight, location.Y + height);
			graphics.DrawLine(pen, location.X, trimBottom, location.X + width, trimBottom);
			pen.Dispose();
		}
		/// <summary>
		/// A positive wheel delta zooms in; zero or negative zooms out.
		/// </summary>
		private void previewBox_MouseWheel(object sender, MouseEventArgs e) {
			if (e.Delta > 0) {
				zoomIn_Click(sender, e);
				return;
			}
			zoomOut_Click(sender, e);
		}
		/// <summary>
		/// Giving the preview focus on hover lets it receive wheel events without a click.
		/// </summary>
		private void previewBox_MouseEnter(object sender, EventArgs e) {
			previewBox.Focus();
		}
		/// <summary>
		/// Double-clicking the preview returns to file view.
		/// </summary>
		private void previewBox_DoubleClick(object sender, EventArgs e) {
			fileView.Checked = true;
		}
		/// <summary>
		/// Turns the current item by -0.01 in accurate mode or -0.1 otherwise, and does nothing in
		/// file view. The grid is refreshed so its angle column repaints with the new value and
		/// style.
		/// </summary>
		private void turnLeft_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			if (accurate.Checked) {
				canvas.Current.SetAngle(canvas.Current.GetAngle() - 0.01f);
			} else {
				canvas.Current.SetAngle(canvas.Current.GetAngle() - 0.1f);
			}
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		/// <summary>
		/// Same as turnLeft_Click with the step added.
		/// </summary>
		private void turnRight_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			if (accurate.Checked) {
				canvas.Current.SetAngle(canvas.Current.GetAngle() + 0.01f);
			} else {
				canvas.Current.SetAngle(canvas.Current.GetAngle() + 0.1f);
			}
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		/// <summary>
		/// Offset steps are 0.1 in accurate mode and 1.0 otherwise. Up lowers Y, and the other
		/// three offset handlers follow the same pattern for their own direction.
		/// </summary>
		private void upOffset_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			float fOffset;
			if (accurate.Checked) {
				fOffset = 0.1f;
			} else {
				fOffset = 1.0f;
			}
			canvas.Current.SetOffset(new PointF(canvas.Current.GetOffset().X, canvas.Current.GetOffset().Y - fOffset));
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		private void leftOffset_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			float fOffset;
			if (accurate.Checked) {
				fOffset = 0.1f;
			} else {
				fOffset = 1.0f;
			}
			canvas.Current.SetOffset(new PointF(canvas.Current.GetOffset().X - fOffset, canvas.Current.GetOffset().Y));
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		private void downOffset_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			float fOffset;
			if (accurate.Checked) {
				fOffset = 0.1f;
			} else {
				fOffset = 1.0f;
			}
			canvas.Current.SetOffset(new PointF(canvas.Current.GetOffset().X, canvas.Current.GetOffset().Y + fOffset));
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		private void rightOffset_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			float fOffset;
			if (accurate.Checked) {
				fOffset = 0.1f;
			} else {
				fOffset = 1.0f;
			}
			canvas.Current.SetOffset(new PointF(canvas.Current.GetOffset().X + fOffset, canvas.Current.GetOffset().Y));
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		/// <summary>
		/// Zooming in first shifts the image up-left by 5 percent of its size, then scales it. At
		/// 800 px wide, normal mode moves it 40 px left and multiplies Magnification by 1.1;
		/// accurate mode uses 4 px and 1.01.
		/// </summary>
		private void zoomIn_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			if (accurate.Checked) {
				canvas.ImageLocation -= new Size((int)(canvas.ImageWidth * 0.005), (int)(canvas.ImageHeight * 0.005));
				canvas.Magnification *= 1.01f;
			} else {
				canvas.ImageLocation -= new Size((int)(canvas.ImageWidth * 0.05), (int)(canvas.ImageHeight * 0.05));
				canvas.Magnification *= 1.1f;
			}
			previewBox.Invalidate();
		}
		/// <summary>
		/// Zooming out scales first, then moves the image down-right by the same share of the new,
		/// smaller size.
		/// </summary>
		private void zoomOut_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			if (accurate.Checked) {
				canvas.Magnification /= 1.01f;
				canvas.ImageLocation += new Size((int)(canvas.ImageWidth * 0.005), (int)(canvas.ImageHeight * 0.005));
			} else {
				canvas.Magnification /= 1.1f;
				canvas.ImageLocation += new Size((int)(canvas.ImageWidth * 0.05), (int)(canvas.ImageHeight * 0.05));
			}
			previewBox.Invalidate();
		}
		/// <summary>
		/// A click already toggles the box, so nothing happens then; only the shortcut, with this
		/// form as sender, flips it.
		/// </summary>
		private void accurate_CheckedChanged(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			if (sender is MainForm) { accurate.Checked = !accurate.Checked; }
		}
		/// <summary>
		/// Puts the canvas's OriginalAngle and OriginalOffset back on the current item.
		/// </summary>
		private void cancelRetouch_Click(object sender, EventArgs e) {
			if (fileView.Checked) { return; }
			canvas.Current.SetAngle(canvas.OriginalAngle); canvas.Current.SetOffset(canvas.OriginalOffset);
			canvas.Recalculate();
			previewBox.Invalidate();
			fileList.Refresh();
		}
		/// <summary>
		/// Shows the preference dialog modally. Button labels are rebuilt only on OK, since they
		/// are read from Settings.
		/// </summary>
		private void preference_Click(object sender, EventArgs e) {
			MainForm2 preferenceForm = new MainForm2();
			if (preferenceForm.ShowDialog() == DialogResult.OK) { RefreshButtonText(); }
			preferenceForm.Dispose();
		}
		/// <summary>
		/// Switches between file view and preview; nothing happens while the fileView box is
		/// disabled, and a shortcut call flips the box first. File view brings the thumbnails
		/// forward, disables the preview controls except preference and, with one row selected, the
		/// view, retouch and navigation buttons, and allows multi-selection. Preview needs exactly
		/// one selected row, or the box changes while the panels stay as they were.
		/// </summary>
		private void fileView_CheckedChanged(object sender, EventArgs e) {
			if (!fileView.Enabled) { return; }
			if (sender is MainForm) { fileView.Checked = !fileView.Checked; }
			if (fileView.Checked) {
				thumbnailView.BringToFront();
				foreach (Control con in controlPanel.Controls) {
					if (con is Button || con is CheckBox) { con.Enabled = false; }
				}
				if (fileList.SelectedRows.Count == 1) {
					fileView.Enabled = true; retouch.Enabled = true; prev.Enabled = true; next.Enabled = true;
				}
				preference.Enabled = true;
				fileList.MultiSelect = true;
				// Thumbnail selections are copied into the grid, which now allows several rows.
				foreach (ListViewItem lvi in thumbnailView.SelectedItems) {
					fileList.Rows[lvi.Index].Selected = true;
				}
			} else {
				if (fileList.SelectedRows.Count != 1) { return; }
				// Loads and fits the item as fileList_SelectionChanged does.
				canvas.SetItem(correctionItems[fileList.SelectedRows[0].Index]);
				canvas.ImageWidth = previewBox.Width;
				if (canvas.ImageHeight > previewBox.Size.Height) { canvas.Magnification *= (double)previewBox.Size.Height / canvas.ImageHeight; }
				previewBox.BringToFront();
				foreach (Control con in controlPanel.Controls) {
					if (con is Button || con is CheckBox) { con.Enabled = true; }
				}
				fileList.MultiSelect = false;
			}
		}
		/// <summary>
		/// Mirrors a thumbnail selection change into the grid and scrolls that row into view. The
		/// view, retouch and navigation buttons stay enabled only while exactly one row is
		/// selected, matching the single-row checks in their handlers.
		/// </summary>
		private void thumbnailView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
			fileList.Rows[e.ItemIndex].Selected = e.IsSelected;
			if (!fileList.Rows[e.ItemIndex].Displayed) { fileList.FirstDisplayedScrollingRowIndex = e.ItemIndex; }
			if (fileList.SelectedRows.Count == 1) {
				fileView.Enabled = true; retouch.Enabled = true; prev.Enabled = true; next.Enabled = true;
			} else {
				fileView.Enabled = false; retouch.Enabled = false; prev.Enabled = false; next.Enabled = false;
			}
		}
		/// <summary>
		/// Opens the first selected thumbnail in the preview by unchecking file view and making its
		/// row the current grid cell; a selection must exist.
		/// </summary>
		private void thumbnailView_DoubleClick(object sender, EventArgs e) {
			int index = thumbnailView.SelectedIndices[0];
			fileView.Checked = false;
			fileList.Rows[index].Selected = true;
			fileList.CurrentCell = fileList[0, index];
		}
		/// <summary>
		/// Restores window and grid layout from Formdata and sets the tool tips. It then loads
		/// Settings if its file exists, labels the shortcut buttons, and sets the starting view and
		/// title. Settings must load before RefreshButtonText, which reads the key bindings from
		/// it.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			if (File.Exists(Formdata.defaultpath)) {
				Formdata.Inst.LoadFromFile();
			}
			this.Size = Formdata.Inst.mainFormSize;
			this.Location = Formdata.Inst.mainFormLoc;
			fileList.Size = Formdata.Inst.fileListSize;
			fileList.Columns[filenameColumn.Name].Width = Formdata.Inst.FilenameWidth;
			fileList.Columns[filenameColumn.Name].DisplayIndex = Formdata.Inst.FilenameIndex;
			fileList.Columns[directionColumn.Name].Width = Formdata.Inst.DirectionWidth;
			fileList.Columns[directionColumn.Name].DisplayIndex = Formdata.Inst.DirectionIndex;
			fileList.Columns[angleColumn.Name].Width = Formdata.Inst.AngleWidth;
			fileList.Columns[angleColumn.Name].DisplayIndex = Formdata.Inst.AngleIndex;
			fileList.Columns[offsetColumn.Name].Width = Formdata.Inst.OffsetWidth;
			fileList.Columns[offsetColumn.Name].DisplayIndex = Formdata.Inst.OffsetIndex;
			GridCheckBox.Checked = Formdata.Inst.GridCheckBox;
			GridSpacing.Value = Formdata.Inst.GridSpacing;
			toolTip.SetToolTip(turnLeft, TiltCorrector.Properties.Resources.turnLeft);
			toolTip.SetToolTip(turnRight, TiltCorrector.Properties.Resources.turnRight);
			toolTip.SetToolTip(upOffset, TiltCorrector.Properties.Resources.upOffset);
			toolTip.SetToolTip(leftOffset, TiltCorrector.Properties.Resources.leftOffset);
			toolTip.SetToolTip(downOffset, TiltCorrector.Properties.Resources.downOffset);
			toolTip.SetToolTip(rightOffset, TiltCorrector.Properties.Resources.rightOffset);
			toolTip.SetToolTip(next, TiltCorrector.Properties.Resources.next);
			toolTip.SetToolTip(prev, TiltCorrector.Properties.Resources.prev);
			toolTip.SetToolTip(preference, TiltCorrector.Properties.Resources.preference);
			toolTip.SetToolTip(retouch, TiltCorrector.Properties.Resources.retouch);
			toolTip.SetToolTip(cancelRetouch, TiltCorrector.Properties.Resources.cancelRetouch);
			toolTip.SetToolTip(accurate, TiltCorrector.Properties.Resources.accurate);
			toolTip.SetToolTip(zoomOut, TiltCorrector.Properties.Resources.zoomOut);
			toolTip.SetToolTip(zoomIn, TiltCorrector.Properties.Resources.zoomIn);
			toolTip.SetToolTip(fileView, TiltCorrector.Properties.Resources.fileView);
			if (File.Exists(Settings.defaultpath)) {
				Settings.Inst.LoadFromFile(Settings.defaultpath);
			}
			RefreshButtonText();
			fileView.Checked = Settings.Inst.StartingWithFileView;
			// The title depends on the Licensed flag.
			if (Settings.Inst.Licensed) { Text = StringDecoder.Decode("kVSK|PMMZ\\KPM\u0005\u001FsV\\ZQLZ["); } else { Text = StringDecoder.Decode("kVSK|PMMZ\\KPM\u0005\u001FqPK\u001FFZK\u001FsV\\ZQLZ["); }
			toolTip.Active = Settings.Inst.UseToolTip;
		}
		/// <summary>
		/// Saves layout and settings. The window is set to Normal first, so the saved size and
		/// location are its normal bounds rather than those of a maximized or minimized window.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
			this.WindowState = FormWindowState.Normal;
			Formdata.Inst.mainFormSize = this.Size;
			Formdata.Inst.mainFormLoc = this.Location;
			Formdata.Inst.fileListSize = fileList.Size;
			Formdata.Inst.FilenameWidth = fileList.Columns[filenameColumn.Name].Width;
			Formdata.Inst.FilenameIndex = fileList.Columns[filenameColumn.Name].DisplayIndex;
			Formdata.Inst.DirectionWidth = fileList.Columns[directionColumn.Name].Width;
			Formdata.Inst.DirectionIndex = fileList.Columns[directionColumn.Name].DisplayIndex;
			Formdata.Inst.AngleWidth = fileList.Columns[angleColumn.Name].Width;
			Formdata.Inst.AngleIndex = fileList.Columns[angleColumn.Name].DisplayIndex;
			Formdata.Inst.OffsetWidth = fileList.Columns[offsetColumn.Name].Width;
			Formdata.Inst.OffsetIndex = fileList.Columns[offsetColumn.Name].DisplayIndex;
			Formdata.Inst.GridCheckBox = GridCheckBox.Checked;
			Formdata.Inst.GridSpacing = GridSpacing.Value;
			Formdata.Inst.SaveToFile();
			Settings.Inst.SaveToFile(Settings.defaultpath);
		}
		/// <summary>
		/// Loads the single selected item into the canvas, then starts the program named in
		/// Settings.RetouchApp with the item's path in double quotes, so a path with spaces stays
		/// one argument.
		/// </summary>
		private void retouch_Click(object sender, EventArgs e) {
			if (fileList.SelectedRows.Count != 1) { return; }
			canvas.SetItem(correctionItems[fileList.SelectedRows[0].Index]);
			canvas.ImageWidth = previewBox.Width;
			if (canvas.ImageHeight > previewBox.Size.Height) { canvas.Magnification *= (double)previewBox.Size.Height / canvas.ImageHeight; }
			Process.Start(Settings.Inst.RetouchApp, '"' + canvas.Current.GetFilePath() + '"');
		}
		private void GridCheckBox_CheckedChanged(object sender, EventArgs e) {
			previewBox.Invalidate();
		}
		private void GridSpacing_Scroll(object sender, EventArgs e) {
			previewBox.Invalidate();
		}
		private void helpToolStripButton_Click(object sender, EventArgs e) {
			LicenseForm licenseForm = new LicenseForm();
			licenseForm.ShowDialog();
			licenseForm.Dispose();
		}
		/// <summary>
		/// Moves the single selection up one row, with nothing changing at the first row; in
		/// preview mode, focus returns to the preview.
		/// </summary>
		private void prev_Click(object sender, EventArgs e) {
			if (fileList.SelectedRows.Count != 1) { return; }
			int index = fileList.SelectedRows[0].Index;
			if (index == 0) {
				return;
			}
			fileList.Rows[index].Selected = false;
			fileList.Rows[index - 1].Selected = true;
			if (!fileView.Checked) { previewBox.Focus(); }
		}
		/// <summary>
		/// Moves the single selection down one row; the last row is the limit.
		/// </summary>
		private void next_Click(object sender, EventArgs e) {
			if (fileList.SelectedRows.Count != 1) { return; }
			int index = fileList.SelectedRows[0].Index;
			if (index == fileList.RowCount - 1) {
				return;
			}
			fileList.Rows[index].Selected = false;
			fileList.Rows[index + 1].Selected = true;
			if (!fileView.Checked) { previewBox.Focus(); }
		}
		#endregion
		private sealed partial class BatchContext {
			/// <summary>
			/// Token source whose CancelButton_Click is hooked to the cancel button; its token goes
			/// to both the work task and the monitor task.
			/// </summary>
			public CancellationTokenSource Cancellation;
			/// <summary>
			/// Task running Run, with the Completed continuation attached to it.
			/// </summary>
			public Task WorkTask;
			public MainForm Owner;
			public object Sender;
			public EventArgs Args;
		}
		private sealed partial class ScanContext {
			public CancellationTokenSource Cancellation;
			public MainForm Owner;
		}
		private sealed partial class ExtensionHolder {
			/// <summary>
			/// Extension of the first dragged file, tested against each accepted extension through
			/// Matches as the List.Exists predicate.
			/// </summary>
			public string Extension;
		}
		private sealed partial class FolderLoadContext {
			/// <summary>
			/// Image paths found for the drop, sorted and possibly shortened before Run starts.
			/// </summary>
			public List<string> Files;
			public CancellationTokenSource Cancellation;
			/// <summary>
			/// Thumbnail size derived from the first image's aspect ratio, also set on
			/// thumbnailImages.
			/// </summary>
			public Size ThumbSize;
			public Task WorkTask;
			public MainForm Owner;
			public object Sender;
			public DragEventArgs Args;
			/// <summary>
			/// Nested holder of a Parent link and an array of thumbnail bitmaps.
			/// </summary>
			internal sealed class ThumbnailBatch {
				public FolderLoadContext Parent;
				public Bitmap[] Thumbnails;
			}
		}
		private sealed partial class FileItemContext {
			/// <summary>
			/// Link back to the drop's context, plus the extension of one listed file for the
			/// Matches test.
			/// </summary>
			public FolderLoadContext Parent;
			public string Extension;
		}
		private sealed partial class RetouchContext {
			public CancellationTokenSource Cancellation;
			public MainForm Owner;
		}
		private sealed partial class ProcessContext {
			public CancellationTokenSource Cancellation;
			public Task WorkTask;
			public MainForm Owner;
			public object Sender;
			public EventArgs Args;
		}
		private sealed partial class LoadContext {
			public CancellationTokenSource Cancellation;
			/// <summary>
			/// Thumbnail size derived from the first loaded item, also set on thumbnailImages.
			/// </summary>
			public Size ThumbSize;
			public MainForm Owner;
			internal sealed class ThumbnailWorker {
				public LoadContext Parent;
				public Bitmap[] Thumbnails;
			}
		}
		/// <summary>
		/// What a left-button drag in the preview changes: the pan position or the percentage of
		/// one trim line.
		/// </summary>
		private enum DragPart {
			/// <summary>
			/// No left drag in progress; MouseMove then only updates the cursor.
			/// </summary>
			None = 0,
			Pan = 1,
			TrimTop = 2,
			TrimLeft = 3,
			TrimBottom = 4,
			TrimRight = 5,
		}
	}
}
