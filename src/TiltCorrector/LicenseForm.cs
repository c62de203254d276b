/*
 * Builds a fixed dialog that shows six license resource strings on separate lines above an OK
 * button, which closes it with DialogResult.OK.
 */
namespace TiltCorrector {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using TiltCorrector.Properties;

    public sealed class LicenseForm : Form {
        // Fields
        private Label licenseLabel;
        private Button okButton;

        // Methods
        public LicenseForm() {
            this.InitializeComponent();
        }

        private void InitializeComponent() {
            this.licenseLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            this.licenseLabel.AutoSize = true;
            this.licenseLabel.Dock = DockStyle.Fill;
            this.licenseLabel.Padding = new Padding(8);
            this.licenseLabel.Text = string.Join(Environment.NewLine, new string[] {
                Resources.License1, Resources.License2, Resources.License3,
                Resources.License4, Resources.License5, Resources.License6 });
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Dock = DockStyle.Bottom;
            this.okButton.Text = "OK";
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.Controls.Add(this.licenseLabel);
            base.Controls.Add(this.okButton);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
