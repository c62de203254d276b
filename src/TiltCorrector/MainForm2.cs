/*
 * Edits the shared TiltCorrector.Settings.Inst object in a dialog. A property grid shows the
 * object directly, and a column of image buttons each stands for one key binding, held in a
 * Settings field found by reflection from the button's Name. Clicking a button captures a key,
 * rejects it if any Keys field already holds it, then stores it and relabels the button. OK writes
 * the settings to Settings.defaultpath and Cancel reloads from that file; Save and Open pick other
 * paths through file dialogs.
 */
using System;
using System.Windows.Forms;

namespace TiltCorrector {
    public sealed class MainForm2 : Form {
        private System.ComponentModel.IContainer components;
        private Panel buttonPanel;
        private Button zoomOut;
        private Button zoomIn;
        private Button preference;
        private Button cancelRetouch;
        private Button rightOffset;
        private Button downOffset;
        private Button leftOffset;
        private Button upOffset;
        private Button turnRight;

        private Button turnLeft;
        private Button okButton;
        private Button cancelButton;
        private PropertyGrid propertyGrid;
        private Label infoLabel;
        private TableLayoutPanel layoutTable;
        private FlowLayoutPanel buttonFlowPanel;
        private Button saveButton;
        private Button openButton;
        private Button accurate;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private Button retouch;
        private Button fileView;
        private Button next;
        private Button prev;
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// The table's first column (100% width) stacks the property grid over the
        /// OK/Cancel/Save/Open row, while buttonPanel spans both rows in the autosized second
        /// column. Each key button's Name is later used for reflection, so renaming one here breaks
        /// its Settings lookup; all fifteen key buttons share KeyButton_Click.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm2));
            this.buttonPanel = new Panel();
            this.next = new Button();
            this.prev = new Button();
            this.fileView = new Button();
            this.retouch = new Button();
            this.accurate = new Button();
            this.infoLabel = new Label();
            this.zoomOut = new Button();
            this.zoomIn = new Button();
            this.preference = new Button();
            this.cancelRetouch = new Button();
            this.rightOffset = new Button();
            this.downOffset = new Button();
            this.leftOffset = new Button();
            this.upOffset = new Button();
            this.turnRight = new Button();
            this.turnLeft = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.propertyGrid = new PropertyGrid();
            this.layoutTable = new TableLayoutPanel();
            this.buttonFlowPanel = new FlowLayoutPanel();
            this.saveButton = new Button();
            this.openButton = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.openFileDialog = new OpenFileDialog();
            this.buttonPanel.SuspendLayout();
            this.layoutTable.SuspendLayout();
            this.buttonFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.AutoSize = true;
            this.buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonPanel.Controls.Add(this.next);
            this.buttonPanel.Controls.Add(this.prev);
            this.buttonPanel.Controls.Add(this.fileView);
            this.buttonPanel.Controls.Add(this.retouch);
            this.buttonPanel.Controls.Add(this.accurate);
            this.buttonPanel.Controls.Add(this.infoLabel);
            this.buttonPanel.Controls.Add(this.zoomOut);
            this.buttonPanel.Controls.Add(this.zoomIn);
            this.buttonPanel.Controls.Add(this.preference);
            this.buttonPanel.Controls.Add(this.cancelRetouch);
            this.buttonPanel.Controls.Add(this.rightOffset);
            this.buttonPanel.Controls.Add(this.downOffset);
            this.buttonPanel.Controls.Add(this.leftOffset);
            this.buttonPanel.Controls.Add(this.upOffset);
            this.buttonPanel.Controls.Add(this.turnRight);
            this.buttonPanel.Controls.Add(this.turnLeft);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPanel.Location = new System.Drawing.Point(353, 3);
            this.buttonPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buttonPanel.Name = StringDecoder.hz("O^QZS\u000E");
            this.layoutTable.SetRowSpan(this.buttonPanel, 2);
            this.buttonPanel.Size = new System.Drawing.Size(91, 426);
            this.buttonPanel.TabIndex = 20;
            // 
            // next
            // 
            this.next.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.next.Font = new System.Drawing.Font(StringDecoder.hz("k^WPR^"), 8.25F);
            this.next.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("QZGK\u0011vR^XZ"))));
            this.next.Location = new System.Drawing.Point(53, 338);
            this.next.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.next.Name = StringDecoder.hz("QZGK");
            this.next.Size = new System.Drawing.Size(38, 41);
            this.next.TabIndex = 18;
            this.next.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.next.UseVisualStyleBackColor = true;
            this.next.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // prev
            // 
            this.prev.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.prev.Font = new System.Drawing.Font(StringDecoder.hz("k^WPR^"), 8.25F);
            this.prev.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("OMZI\u0011vR^XZ"))));
            this.prev.Location = new System.Drawing.Point(0, 338);
            this.prev.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.prev.Name = StringDecoder.hz("OMZI");
            this.prev.Size = new System.Drawing.Size(38, 41);
            this.prev.TabIndex = 17;
            this.prev.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.prev.UseVisualStyleBackColor = true;
            this.prev.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // fileView
            // 
            this.fileView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fileView.Font = new System.Drawing.Font(StringDecoder.hz("k^WPR^"), 8.25F);
            this.fileView.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("YVSZiVZH\u0011vR^XZ"))));
            this.fileView.Location = new System.Drawing.Point(53, 294);
            this.fileView.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.fileView.Name = StringDecoder.hz("YVSZiVZH");
            this.fileView.Size = new System.Drawing.Size(38, 41);
            this.fileView.TabIndex = 16;
            this.fileView.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.fileView.UseVisualStyleBackColor = true;
            this.fileView.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // retouch
            // 
            this.retouch.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.retouch.Font = new System.Drawing.Font(StringDecoder.hz("k^WPR^"), 8.25F);
            this.retouch.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("MZKPJ\\W\u0011vR^XZ"))));
            this.retouch.Location = new System.Drawing.Point(0, 294);
            this.retouch.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.retouch.Name = StringDecoder.hz("MZKPJ\\W");
            this.retouch.Size = new System.Drawing.Size(38, 41);
            this.retouch.TabIndex = 15;
            this.retouch.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.retouch.UseVisualStyleBackColor = true;
            this.retouch.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // accurate
            // 
            this.accurate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.accurate.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("^\\\\JM^KZ\u0011vR^XZ"))));
            this.accurate.Location = new System.Drawing.Point(0, 250);
            this.accurate.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.accurate.Name = StringDecoder.hz("^\\\\JM^KZ");
            this.accurate.Size = new System.Drawing.Size(38, 41);
            this.accurate.TabIndex = 12;
            this.accurate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.accurate.UseVisualStyleBackColor = true;
            this.accurate.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.AutoSize = true;
            this.infoLabel.Location = new System.Drawing.Point(6, 7);
            this.infoLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.infoLabel.Name = StringDecoder.hz("S^]ZS\u000E");
            this.infoLabel.Size = new System.Drawing.Size(65, 13);
            this.infoLabel.TabIndex = 9;
            this.infoLabel.Text = "";
            // 
            // zoomOut
            // 
            this.zoomOut.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zoomOut.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("EPPRpJK\u0011vR^XZ"))));
            this.zoomOut.Location = new System.Drawing.Point(53, 206);
            this.zoomOut.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zoomOut.Name = StringDecoder.hz("EPPRpJK");
            this.zoomOut.Size = new System.Drawing.Size(38, 41);
            this.zoomOut.TabIndex = 8;
            this.zoomOut.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.zoomOut.UseVisualStyleBackColor = true;
            this.zoomOut.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // zoomIn
            // 
            this.zoomIn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zoomIn.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("EPPRvQ\u0011vR^XZ"))));
            this.zoomIn.Location = new System.Drawing.Point(0, 206);
            this.zoomIn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zoomIn.Name = StringDecoder.hz("EPPRvQ");
            this.zoomIn.Size = new System.Drawing.Size(38, 41);
            this.zoomIn.TabIndex = 7;
            this.zoomIn.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.zoomIn.UseVisualStyleBackColor = true;
            this.zoomIn.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // preference
            // 
            this.preference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.preference.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.preference.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("OMZYZMZQ\\Z\u0011vR^XZ"))));
            this.preference.Location = new System.Drawing.Point(53, 382);
            this.preference.Margin = new System.Windows.Forms.Padding(0);
            this.preference.Name = StringDecoder.hz("OMZYZMZQ\\Z");
            this.preference.Size = new System.Drawing.Size(38, 41);
            this.preference.TabIndex = 6;
            this.preference.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.preference.UseVisualStyleBackColor = true;
            this.preference.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // cancelRetouch
            // 
            this.cancelRetouch.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cancelRetouch.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("\\^Q\\ZSmZKPJ\\W\u0011vR^XZ"))));
            this.cancelRetouch.Location = new System.Drawing.Point(53, 250);
            this.cancelRetouch.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cancelRetouch.Name = StringDecoder.hz("\\^Q\\ZSmZKPJ\\W");
            this.cancelRetouch.Size = new System.Drawing.Size(38, 41);
            this.cancelRetouch.TabIndex = 6;
            this.cancelRetouch.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.cancelRetouch.UseVisualStyleBackColor = true;
            this.cancelRetouch.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // rightOffset
            // 
            this.rightOffset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rightOffset.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("MVXWKpYYLZK\u0011vR^XZ"))));
            this.rightOffset.Location = new System.Drawing.Point(53, 118);
            this.rightOffset.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.rightOffset.Name = StringDecoder.hz("MVXWKpYYLZK");
            this.rightOffset.Size = new System.Drawing.Size(38, 41);
            this.rightOffset.TabIndex = 5;
            this.rightOffset.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.rightOffset.UseVisualStyleBackColor = true;
            this.rightOffset.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // downOffset
            // 
            this.downOffset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.downOffset.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("[PHQpYYLZK\u0011vR^XZ"))));
            this.downOffset.Location = new System.Drawing.Point(26, 163);
            this.downOffset.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.downOffset.Name = StringDecoder.hz("[PHQpYYLZK");
            this.downOffset.Size = new System.Drawing.Size(38, 41);
            this.downOffset.TabIndex = 4;
            this.downOffset.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.downOffset.UseVisualStyleBackColor = true;
            this.downOffset.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // leftOffset
            // 
            this.leftOffset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftOffset.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("SZYKpYYLZK\u0011vR^XZ"))));
            this.leftOffset.Location = new System.Drawing.Point(0, 118);
            this.leftOffset.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.leftOffset.Name = StringDecoder.hz("SZYKpYYLZK");
            this.leftOffset.Size = new System.Drawing.Size(38, 41);
            this.leftOffset.TabIndex = 3;
            this.leftOffset.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.leftOffset.UseVisualStyleBackColor = true;
            this.leftOffset.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // upOffset
            // 
            this.upOffset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.upOffset.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("JOpYYLZK\u0011vR^XZ"))));
            this.upOffset.Location = new System.Drawing.Point(26, 74);
            this.upOffset.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.upOffset.Name = StringDecoder.hz("JOpYYLZK");
            this.upOffset.Size = new System.Drawing.Size(38, 41);
            this.upOffset.TabIndex = 2;
            this.upOffset.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.upOffset.UseVisualStyleBackColor = true;
            this.upOffset.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // turnRight
            // 
            this.turnRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.turnRight.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("KJMQmVXWK\u0011vR^XZ"))));
            this.turnRight.Location = new System.Drawing.Point(53, 30);
            this.turnRight.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.turnRight.Name = StringDecoder.hz("KJMQmVXWK");
            this.turnRight.Size = new System.Drawing.Size(38, 41);
            this.turnRight.TabIndex = 1;
            this.turnRight.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.turnRight.UseVisualStyleBackColor = true;
            this.turnRight.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // turnLeft
            // 
            this.turnLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.turnLeft.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.hz("KJMQsZYK\u0011vR^XZ"))));
            this.turnLeft.Location = new System.Drawing.Point(0, 30);
            this.turnLeft.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.turnLeft.Name = StringDecoder.hz("KJMQsZYK");
            this.turnLeft.Size = new System.Drawing.Size(38, 41);
            this.turnLeft.TabIndex = 0;
            this.turnLeft.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.turnLeft.UseVisualStyleBackColor = true;
            this.turnLeft.Click += new System.EventHandler(this.KeyButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(2, 3);
            this.okButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.okButton.Name = StringDecoder.hz("pt");
            this.okButton.Size = new System.Drawing.Size(60, 25);
            this.okButton.TabIndex = 21;
            this.okButton.Text = StringDecoder.hz("pt");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(66, 3);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cancelButton.Name = StringDecoder.hz("|^Q\\ZS");
            this.cancelButton.Size = new System.Drawing.Size(60, 25);
            this.cancelButton.TabIndex = 22;
            this.cancelButton.Text = StringDecoder.hz("|^Q\\ZS");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(2, 3);
            this.propertyGrid.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.propertyGrid.Name = StringDecoder.hz("OMPOZMKFxMV[\u000E");
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(345, 389);
            this.propertyGrid.TabIndex = 23;
            // 
            // layoutTable
            // 
            this.layoutTable.ColumnCount = 2;
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutTable.Controls.Add(this.propertyGrid, 0, 0);
            this.layoutTable.Controls.Add(this.buttonPanel, 1, 0);
            this.layoutTable.Controls.Add(this.buttonFlowPanel, 0, 1);
            this.layoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTable.Location = new System.Drawing.Point(0, 0);
            this.layoutTable.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.layoutTable.Name = StringDecoder.hz("K^]SZs^FPJKo^QZS\u000E");
            this.layoutTable.RowCount = 2;
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.Size = new System.Drawing.Size(448, 432);
            this.layoutTable.TabIndex = 24;
            // 
            // buttonFlowPanel
            // 
            this.buttonFlowPanel.AutoSize = true;
            this.buttonFlowPanel.Controls.Add(this.okButton);
            this.buttonFlowPanel.Controls.Add(this.cancelButton);
            this.buttonFlowPanel.Controls.Add(this.saveButton);
            this.buttonFlowPanel.Controls.Add(this.openButton);
            this.buttonFlowPanel.Location = new System.Drawing.Point(2, 398);
            this.buttonFlowPanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.buttonFlowPanel.Name = StringDecoder.hz("YSPHs^FPJKo^QZS\u000E");
            this.buttonFlowPanel.Size = new System.Drawing.Size(256, 31);
            this.buttonFlowPanel.TabIndex = 24;
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(130, 3);
            this.saveButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.saveButton.Name = "";
            this.saveButton.Size = new System.Drawing.Size(60, 25);
            this.saveButton.TabIndex = 23;
            this.saveButton.Text = StringDecoder.hz("l^IZ");
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // openButton
            // 
            this.openButton.Location = new System.Drawing.Point(194, 3);
            this.openButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.openButton.Name = "";
            this.openButton.Size = new System.Drawing.Size(60, 25);
            this.openButton.TabIndex = 24;
            this.openButton.Text = StringDecoder.hz("sP^[");
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "";
            this.saveFileDialog.Filter = StringDecoder.hz("OMZYZMZQ\\Z\u001FYVSZC\u0015\u0011LZKKVQXL");
            this.saveFileDialog.Title = StringDecoder.hz("l^IZ\u001FOMZYZMZQ\\Z\u001FYVSZ");
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "";
            this.openFileDialog.Filter = StringDecoder.hz("OMZYZMZQ\\Z\u001FYVSZC\u0015\u0011LZKKVQXL");
            this.openFileDialog.Title = StringDecoder.hz("pOZQ\u001FOMZYZMZQ\\Z\u001FYVSZ");
            // 
            // MainForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 432);

            this.Controls.Add(this.layoutTable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = StringDecoder.hz("yPMR\u000B");
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringDecoder.hz("oMZYZMZQ\\Z");
            this.Load += new System.EventHandler(this.MainForm2_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.layoutTable.ResumeLayout(false);
            this.layoutTable.PerformLayout();
            this.buttonFlowPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        public MainForm2() { InitializeComponent(); }
        private void MainForm2_Load(object sender, EventArgs e) {
            // The grid and the key buttons both write to this one instance.
            this.propertyGrid.SelectedObject = TiltCorrector.Settings.Inst;
            System.Reflection.FieldInfo field;
            // buttonPanel also holds infoLabel, which the Button test skips. Each Button needs a
            // public Settings field named after it plus a fixed suffix; if there is none, GetField
            // returns null and the GetValue call throws.
            foreach (Control c in this.buttonPanel.Controls) {
                if (c is Button) {
                    field = typeof(TiltCorrector.Settings).GetField(c.Name + StringDecoder.hz("tZF"));
                    // The label follows three cases: the value 242 gets a fixed caption; a key
                    // with no modifier bits shows its enum name minus a fixed substring; otherwise
                    // only the modifier part is shown, so Control|A is labelled "Control".
                    if ((int)field.GetValue(TiltCorrector.Settings.Inst) == 242) {
                        c.Text = StringDecoder.hz("t^Q^");
                    }
                    else if ((((System.Windows.Forms.Keys)field.GetValue(TiltCorrector.Settings.Inst)) & Keys.Modifiers) == 0) {
                        c.Text = field.GetValue(TiltCorrector.Settings.Inst).ToString().Replace(StringDecoder.hz("\u0013\u001FpZRKVS[Z"), "");
                    }
                    else
                        c.Text = (((System.Windows.Forms.Keys)field.GetValue(TiltCorrector.Settings.Inst)) & Keys.Modifiers).ToString();
                }
            }
        }
        private void KeyButton_Click(object sender, EventArgs e) {
            Button button = (Button)sender;
            KeyCaptureDialog dialog = new KeyCaptureDialog();
            dialog.KeyLabel.Text = "\"" + button.Name + "\"に登録するキー";
            // Any result other than Cancel counts as acceptance.
            if (dialog.ShowDialog() != DialogResult.Cancel) {
                Keys NewKey = dialog.GetCapturedKey();
                Boolean duplicate = false;
                // Every public field of Settings is checked, including the one this button already
                // holds, so picking the current key again also counts as a duplicate.
                foreach (System.Reflection.FieldInfo field in typeof(TiltCorrector.Settings).GetFields()) {
                    if (field.GetValue(TiltCorrector.Settings.Inst) is Keys && ((Keys)field.GetValue(TiltCorrector.Settings.Inst) == NewKey)) {
                        duplicate = true;
                    }
                }
                if (duplicate == false) {
                    typeof(TiltCorrector.Settings).GetField(button.Name + StringDecoder.hz("tZF")).SetValue(TiltCorrector.Settings.Inst, NewKey);
                    // Same three-case labelling as MainForm2_Load.
                    if (NewKey == (Keys)242) {
                        button.Text = StringDecoder.hz("t^Q^");
                    }
                    else if ((NewKey & Keys.Modifiers) == 0) {
                        button.Text = NewKey.ToString().Replace(StringDecoder.hz("\u0013\u001FpZRKVS[Z"), "");
                    }
                    else
                        button.Text = (NewKey & Keys.Modifiers).ToString();
                }
                else {
                    MessageBox.Show(StringDecoder.hz("kWZ\u001FTZF\u001FVL\u001F^SMZ^[F\u001FJLZ[\u0011"));
                }
            }
            // Runs on every path, because ShowDialog leaves the dialog undisposed.
            dialog.Dispose();
        }
        private void OkButton_Click(object sender, EventArgs e) {
            // okButton has DialogResult.OK, so the modal form closes after this save.
            TiltCorrector.Settings.Inst.SaveToFile(TiltCorrector.Settings.defaultpath);
        }
        private void CancelButton_Click(object sender, EventArgs e) {
            // cancelButton has DialogResult.Cancel, so the form closes after this reload.
            TiltCorrector.Settings.Inst.LoadFromFile(TiltCorrector.Settings.defaultpath);
        }
        private void SaveButton_Click(object sender, EventArgs e) {
            if (saveFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            TiltCorrector.Settings.Inst.SaveToFile(saveFileDialog.FileName);
            // The caption shows the last file written.
            this.Text = saveFileDialog.FileName;
        }
        private void OpenButton_Click(object sender, EventArgs e) {
            if (openFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            TiltCorrector.Settings.Inst.LoadFromFile(openFileDialog.FileName);
            this.Text = openFileDialog.FileName;
            // SelectedObject is reassigned so the grid shows the loaded values, and the loop
            // relabels the key buttons the same way MainForm2_Load does.
            this.propertyGrid.SelectedObject = TiltCorrector.Settings.Inst;
            System.Reflection.FieldInfo field;
            foreach (Object item in this.buttonPanel.Controls) {
                if (item is Button) {
                    field = typeof(TiltCorrector.Settings).GetField(((Button)item).Name + StringDecoder.hz("tZF"));
                    if ((int)field.GetValue(TiltCorrector.Settings.Inst) == 242) {
                        ((Button)item).Text = StringDecoder.hz("t^Q^");
                    }
                    else if ((((System.Windows.Forms.Keys)field.GetValue(TiltCorrector.Settings.Inst)) & Keys.Modifiers) == 0) {
                        ((Button)item).Text = field.GetValue(TiltCorrector.Settings.Inst).ToString().Replace(StringDecoder.hz("\u0013\u001FpZRKVS[Z"), "");
                    }
                    else
                        ((Button)item).Text = (((System.Windows.Forms.Keys)field.GetValue(TiltCorrector.Settings.Inst)) & Keys.Modifiers).ToString();
                }
            }
        }
    }
}
