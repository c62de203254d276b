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
            this.KeyLabel.Size = new Size(0x53, 0x27);
            this.KeyLabel.TabIndex = 0;
            this.KeyLabel.Text = StringDecoder.hz("");
            base.AutoScaleDimensions = new SizeF(5f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.ClientSize = new Size(0x7a, 0x49);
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
            if (e.KeyData != Keys.Escape) {
                this.capturedKey = e.KeyData;
                base.DialogResult = DialogResult.OK;
            }
            base.Close();
        }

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

//------------------------------------------------------------
namespace TiltCorrector {
    using System;

    public sealed partial class Base32Encoder {
        // Methods
        public static string ToString(byte[] input) {
            if ((input == null) || (input.Length == 0)) {
                throw new ArgumentNullException(StringDecoder.hz("VQOJK"));
            }
            double blockCount = Math.Ceiling(((double)input.Length) / 5.0);
            int outputLength = (int)(blockCount * 8.0);
            char[] result = new char[outputLength];
            byte nextChar = 0;
            byte bitsRemaining = 5;
            int index = 0;
            foreach (byte current in input) {
                nextChar = (byte)(nextChar | (current >> (8 - bitsRemaining)));
                result[index++] = am(nextChar);
                if (bitsRemaining < 4) {
                    nextChar = (byte)((current >> (3 - bitsRemaining)) & 0x1f);
                    result[index++] = am(nextChar);
                    bitsRemaining = (byte)(bitsRemaining + 5);
                }
                bitsRemaining = (byte)(bitsRemaining - 3);
                nextChar = (byte)((current << bitsRemaining) & 0x1f);
            }
            if (index != outputLength) {
                result[index++] = am(nextChar);
                while (index != outputLength) {
                    result[index++] = '=';
                }
            }
            return new string(result);
        }

        private static char am(byte value) {
            return (char)(value < 26 ? 'A' + value : '2' + value - 26);
        }
    }
}
