/*
 * Runs the main form's long jobs as context objects: loading a folder or thumbnails, and analysing
 * or writing pages. In each context, Run does the work, MonitorProgress polls a counter into the
 * progress bar, Completed restores the form, and CancelButton_Click cancels the token source.
 * Every step that touches controls goes through Invoke, so it executes on the form's thread. All
 * contexts share the static correctionItems list: ShowItems replaces it, and row indexes in the
 * file grid index into it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace TiltCorrector {
	public sealed partial class MainForm {
		/// <summary>
		/// Static, so every context reads and replaces the same list.
		/// </summary>
		private static List<CorrectionItem> correctionItems;

		/// <summary>
		/// Returns a new resized bitmap. The file is released when the source image is disposed at
		/// the end of the using block.
		/// </summary>
		static Bitmap CreateThumbnail(string filePath, Size size) {
			using (Image image = Image.FromFile(filePath)) {
				return new Bitmap(image, size);
			}
		}
		List<CorrectionItem> SelectedItems() {
			// Reads the selection on the form's thread. Each selected row's index is used as a
			// list index, which is correct only while the grid shows correctionItems in order.
			return (List<CorrectionItem>)Invoke(new Func<List<CorrectionItem>>(() =>
				fileList.SelectedRows.Cast<DataGridViewRow>().Select(row => correctionItems[row.Index]).ToList()));
		}
		/// <summary>
		/// done is the caller's field passed by reference, so a monitor reading that field sees
		/// each increment. Locked and ignored items are counted without being analysed, and
		/// cancellation leaves the remaining items untouched.
		/// </summary>
		static void AnalyzeItems(List<CorrectionItem> items, CancellationTokenSource cancellation, ref int done) {
			foreach (CorrectionItem item in items) {
				if (cancellation.IsCancellationRequested) { return; }
				if (!item.Locked && !item.Ignored) { item.Analyze(); }
				done++;
			}
		}
		void OutputItems(List<CorrectionItem> items, CancellationTokenSource cancellation) {
			// The folder is created once, on the form's thread, before any item is written.
			string outputFolder = (string)Invoke(new Func<string>(CreateOutputFolder));
			foreach (CorrectionItem item in items) {
				if (cancellation.IsCancellationRequested) { return; }
				if (!item.Ignored) { item.Output(outputFolder); }
				// Every item, written or ignored, advances the bar one step.
				Invoke(new MethodInvoker(progressBar.PerformStep));
			}
		}
		void MonitorProgress(Task workTask, Func<int> done) {
			while (!workTask.IsCompleted) {
				Invoke(new MethodInvoker(() => progressBar.Value = done()));
				// Polls every 200 ms until the task ends, setting the bar to whatever done
				// returns.
				Thread.Sleep(200);
			}
		}
		/// <summary>
		/// Unhooks the context's cancel handler, shows the results and calls EndProcessing, all on
		/// the form's thread. It returns null so that each Completed can return an object.
		/// </summary>
		object Complete(EventHandler cancel, MethodInvoker showResults) {
			Invoke(new MethodInvoker(() => {
				cancelButton.Click -= cancel;
				showResults();
				EndProcessing();
			}));
			return null;
		}
		void ShowItems(List<CorrectionItem> items, Bitmap[] thumbnails) {
			// Thumbnails fill from the front and a cancelled load stops early, so the number of
			// non-null thumbnails equals the number of finished items. For example, cancelling
			// after 3 of 10 files keeps 3 items.
			correctionItems = items.Take(thumbnails.Count(thumbnail => thumbnail != null)).ToList();
			for (int index = 0; index < correctionItems.Count; index++) {
				// Each list-view entry uses its own index as its image index, which matches the
				// order in which thumbnails are added.
				thumbnailImages.Images.Add(thumbnails[index]);
				thumbnailView.Items.Add(correctionItems[index].GetFileName(), index);
			}
			itemBindingSource.DataSource = correctionItems;
		}
		void ShowAnalysis() {
			fileList.Refresh();
			canvas.Recalculate();
			previewBox.Invalidate();
		}

		private sealed partial class BatchContext {
			private int done;
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			/// <summary>
			/// BatchContext analyses every item and ProcessContext only the selected rows. Both
			/// count through their own done field.
			/// </summary>
			public void Run() { AnalyzeItems(correctionItems, Cancellation, ref done); }
			public void MonitorProgress() { Owner.MonitorProgress(WorkTask, () => done); }
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, Owner.ShowAnalysis); }
		}
		private sealed partial class ProcessContext {
			private int done;
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			public void Run() { AnalyzeItems(Owner.SelectedItems(), Cancellation, ref done); }
			public void MonitorProgress() { Owner.MonitorProgress(WorkTask, () => done); }
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, Owner.ShowAnalysis); }
		}
		private sealed partial class ScanContext {
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			/// <summary>
			/// ScanContext writes every item and RetouchContext only the selected ones. Here the
			/// progress bar steps per item instead of being polled.
			/// </summary>
			public void Run() { Owner.OutputItems(correctionItems, Cancellation); }
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, Owner.fileList.Refresh); }
		}
		private sealed partial class RetouchContext {
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			public void Run() { Owner.OutputItems(Owner.SelectedItems(), Cancellation); }
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, Owner.fileList.Refresh); }
		}
		private sealed partial class FolderLoadContext {
			private List<CorrectionItem> items = new List<CorrectionItem>();
			private ThumbnailBatch batch = new ThumbnailBatch();
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			public void Run() {
				batch.Parent = this;
				batch.Thumbnails = new Bitmap[Files.Count];
				foreach (string file in Files) {
					if (Cancellation.IsCancellationRequested) { return; }
					// Using items.Count as the slot keeps each thumbnail at its item's index. Each
					// new item is analysed as it is created.
					batch.Thumbnails[items.Count] = CreateThumbnail(file, ThumbSize);
					items.Add(new CorrectionItem(file, Settings.Inst, true));
				}
			}
			/// <summary>
			/// Progress here is the number of files loaded so far.
			/// </summary>
			public void MonitorProgress() { Owner.MonitorProgress(WorkTask, () => items.Count); }
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, () => Owner.ShowItems(items, batch.Thumbnails)); }
		}
		private sealed partial class LoadContext {
			private ThumbnailWorker worker = new ThumbnailWorker();
			public void CancelButton_Click(object sender, EventArgs e) { Cancellation.Cancel(); }
			public void Run() {
				worker.Parent = this;
				worker.Thumbnails = new Bitmap[correctionItems.Count];
				for (int index = 0; index < correctionItems.Count; index++) {
					if (Cancellation.IsCancellationRequested) { return; }
					// Makes thumbnails for the existing list without analysing it again.
					worker.Thumbnails[index] = CreateThumbnail(correctionItems[index].GetFilePath(), ThumbSize);
				}
			}
			public object Completed(Task task) { return Owner.Complete(CancelButton_Click, () => Owner.ShowItems(correctionItems, worker.Thumbnails)); }
		}
		private sealed partial class FileItemContext {
			/// <summary>
			/// Extensions match by ordinal comparison that ignores case, so ".JPG" matches ".jpg".
			/// </summary>
			public bool Matches(string extension) { return string.Equals(extension, Extension, StringComparison.OrdinalIgnoreCase); }
		}
		private sealed partial class ExtensionHolder {
			public bool Matches(string extension) { return string.Equals(extension, Extension, StringComparison.OrdinalIgnoreCase); }
		}
	}
}
