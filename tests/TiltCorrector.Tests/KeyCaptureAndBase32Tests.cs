/*
 * Checks Base32Encoder against known vectors and checks that KeyCaptureDialog records the pressed
 * key. The assembly attribute runs all tests one at a time, so no two tests change the shared
 * Settings.Inst and Formdata.Inst at once.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TiltCorrector.Tests {
    public class KeyCaptureAndBase32Tests {
        [Fact]
        public void Base32EncodesTheRfc4648Vectors() {
            Assert.Equal("MY======", Base32Encoder.ToString(new byte[] { (byte)'f' }));
            Assert.Equal("MZXQ====", Base32Encoder.ToString(new byte[] { (byte)'f', (byte)'o' }));
            Assert.Equal("MZXW6YTBOI======", Base32Encoder.ToString(System.Text.Encoding.ASCII.GetBytes("foobar")));
        }

        [Fact]
        public void Base32RefusesEmptyInput() {
            // An empty array is refused with the same exception as null.
            Assert.Throws<ArgumentNullException>(() => Base32Encoder.ToString(new byte[0]));
        }

        static DialogResult PressKey(KeyCaptureDialog dialog, Keys key) {
            // OnKeyDown is protected on Control, so reflection calls it. Raising it from Shown
            // lets ShowDialog return whatever result the dialog sets.
            MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            dialog.Shown += (sender, e) => onKeyDown.Invoke(dialog, new object[] { new KeyEventArgs(key) });
            return dialog.ShowDialog();
        }

        [Fact]
        public void KeyCaptureDialogTakesThePressedKey() {
            using (KeyCaptureDialog dialog = new KeyCaptureDialog()) {
                Assert.Equal(DialogResult.OK, PressKey(dialog, Keys.F5 | Keys.Control));
                Assert.Equal(Keys.F5 | Keys.Control, dialog.GetCapturedKey());
            }
        }

        [Fact]
        public void KeyCaptureDialogClosesOnEscapeWithoutOk() {
            using (KeyCaptureDialog dialog = new KeyCaptureDialog()) {
                // Escape must close the dialog without OK and leave the captured key at None.
                Assert.NotEqual(DialogResult.OK, PressKey(dialog, Keys.Escape));
                Assert.Equal(Keys.None, dialog.GetCapturedKey());
            }
        }
    }
}
