/*
 * Modal dialog that captures a single key press: the first key down closes the form, and
 * GetCapturedKey returns what was pressed.
 */
namespace TiltCorrector {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class KeyCaptureDialog : Form {
        // Fields
        private IContainer components;
        private Keys capturedKey;
        public Label KeyLabel;

        // Methods
        public KeyCaptureDialog() {
            this.InitializeComponent();
        }

        private void InitializeComponent() {
            this.KeyLabel = new Label();
            this.SuspendLayout();
            this.KeyLabel.AutoSize = true;
            this.KeyLabel.Dock = DockStyle.Fill;
            this.KeyLabel.Location = new Point(0, 0);
            this.KeyLabel.Margin = new Padding(2, 0, 2, 0);
            this.KeyLabel.Name = StringDecoder.hz("S^]ZS\x000e");
            this.KeyLabel.Size = new Size(83, 39);
            this.KeyLabel.TabIndex = 0;
            this.KeyLabel.Text = StringDecoder.hz("");
            base.AutoScaleDimensions = new SizeF(5f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.ClientSize = new Size(122, 73);
            base.Controls.Add(this.KeyLabel);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.KeyPreview = true;
            base.Margin = new Padding(2, 3, 2, 3);
            base.Name = StringDecoder.hz("yPMR\x000c");
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringDecoder.hz("lZSZ\\K\x001f^\x001fTZF");
            base.KeyDown += new KeyEventHandler(this.KeyCaptureDialog_KeyDown);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void KeyCaptureDialog_KeyDown(object sender, KeyEventArgs e) {
            // Escape cancels: the dialog closes without OK, and capturedKey keeps its prior value,
            // which is Keys.None on a new dialog.
            if (e.KeyData != Keys.Escape) {
                this.capturedKey = e.KeyData;
                base.DialogResult = DialogResult.OK;
            }
            base.Close();
        }

        /// <summary>
        /// Meaningful only when ShowDialog returned OK.
        /// </summary>
        public Keys GetCapturedKey() {
            return this.capturedKey;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
