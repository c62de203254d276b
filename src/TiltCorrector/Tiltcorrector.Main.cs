namespace TiltCorrector {
    using System;
    using System.Windows.Forms;
    using ___codefort;

    internal static class Program {
        // Methods
        [STAThread]
        private static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
