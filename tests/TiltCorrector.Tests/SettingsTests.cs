/*
 * Round-trips Settings and Formdata through files in a temporary folder. Dispose clears both
 * singletons so that later tests start from defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TiltCorrector.Tests {
    public class SettingsTests : IDisposable {
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() {
            Settings.Inst = null;
            Formdata.Inst = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsComeBackFromTheirFile() {
            string path = Path.Combine(folder, "preference.dat");
            Settings.Inst.turnLeftKey = Keys.F9;
            Settings.Inst.ThumbSize = 150;
            Settings.Inst.SaveToFile(path);
            // Clearing Inst first means the values read back can only come from the file.
            // LoadFromFile, called on the fresh default instance, swaps in the loaded object.
            Settings.Inst = null;
            Settings.Inst.LoadFromFile(path);
            Assert.Equal(Keys.F9, Settings.Inst.turnLeftKey);
            Assert.Equal(150, Settings.Inst.ThumbSize);
            Assert.False(Settings.Inst.Licensed);
        }

        [Fact]
        public void WindowLayoutComesBackFromItsFile() {
            // Formdata.defaultpath is pointed into the temporary folder, and the test expects the
            // parameterless save and load to use that path.
            Formdata.defaultpath = Path.Combine(folder, "layout.dat");
            Formdata.Inst.mainFormSize = new Size(900, 700);
            Formdata.Inst.GridSpacing = 45;
            Formdata.Inst.SaveToFile();
            Formdata.Inst = null;
            Formdata.Inst.LoadFromFile();
            Assert.Equal(new Size(900, 700), Formdata.Inst.mainFormSize);
            Assert.Equal(45, Formdata.Inst.GridSpacing);
        }
    }
}
