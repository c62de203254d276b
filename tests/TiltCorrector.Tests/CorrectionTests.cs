/*
 * Tests CorrectionItem and PreviewCanvas on synthetic 600 x 800 pages drawn into a fresh temporary
 * folder for each test instance, which Dispose deletes. Every analysis uses Settings.Inst, so the
 * expected angles depend on the default five-degree range and darkness limit of 128.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using TiltCorrectorDLL;
using Xunit;

namespace TiltCorrector.Tests {
    public class CorrectionTests : IDisposable {
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() {
            Directory.Delete(folder, true);
        }

        // A 600 x 800 page, turned clockwise by angle: lines of text left of the centre, or none.
        string DrawPage(string name, float angle, bool blank = false) {
            string path = Path.Combine(folder, name);
            using (Bitmap page = new Bitmap(600, 800))
            using (Graphics graphics = Graphics.FromImage(page)) {
                graphics.Clear(Color.White);
                graphics.TranslateTransform(300f, 400f);
                graphics.RotateTransform(angle);
                graphics.TranslateTransform(-300f, -400f);
                // Draws sixteen 300 x 12 bars from x 60 to 360, so the content's centre lies 90
                // pixels left of the page centre.
                for (int y = 160; y < 640 && !blank; y += 30) {
                    graphics.FillRectangle(Brushes.Black, 60, y, 300, 12);
                }
                page.Save(path, ImageFormat.Png);
            }
            return path;
        }

        CorrectionItem Analyzed(string path) {
            // Analysis runs inside the constructor.
            return new CorrectionItem(path, Settings.Inst, true);
        }

        /// <summary>
        /// A 2° turn is undone by -2, which lies inside the range. An 8° turn exceeds the range, so
        /// the search stops at -5 and flags the page.
        /// </summary>
        [Theory]
        [InlineData(2f, -2f, false)]
        [InlineData(8f, -5f, true)]
        public void AnalyzeFindsTheTiltWithinTheSearchRange(float drawn, float expected, bool flagged) {
            CorrectionItem item = Analyzed(DrawPage("page.png", drawn));
            Assert.Equal(expected, item.GetAngle(), 1);
            Assert.True(item.AngleChanged);
            Assert.Equal(flagged, item.Flagged);
            Assert.Equal(Direction.Left, item.GetDirection());
        }

        [Fact]
        public void AnalyzeCentresTheContent() {
            CorrectionItem item = Analyzed(DrawPage("page.png", 0f));
            Assert.Equal(0f, item.GetAngle());
            // Bars centred 90 pixels left give an offset of 90 / 600 = 15 percent, and the frame,
            // shifted by that offset, centres at 50.
            Assert.InRange(item.GetOffset().X, 14f, 16f);
            Assert.InRange(item.Frame.X + item.Frame.Width / 2f, 49f, 51f);
        }

        [Fact]
        public void ABlankPageIsFlaggedAndKeepsItsAngle() {
            // With no dark pixel, Analyze returns early and the angle stays 0.
            CorrectionItem item = Analyzed(DrawPage("blank.png", 0f, true));
            Assert.True(item.Flagged);
            Assert.Equal(0f, item.GetAngle());
            Assert.False(item.AngleChanged);
        }

        [Fact]
        public void TheWrittenPageIsStraight() {
            // The file holds PNG data under a .jpg name. Output picks its encoder by extension, so
            // it writes JPEG, and analysing that output again should find no tilt.
            string source = DrawPage("page.jpg", 3f);
            string output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
            Analyzed(source).Output(output);
            Assert.Equal(0f, Analyzed(Path.Combine(output, "page.jpg")).GetAngle(), 1);
        }

        [Fact]
        public void OutputCutsTheTrimsOrKeepsTheFrame() {
            string output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
            // Not analysed, so the angle and offset are zero and Direction is None, which makes
            // Output use the trims.
            CorrectionItem item = new CorrectionItem(DrawPage("page.png", 0f), Settings.Inst, false);
            item.TrimTopLeft = new PointF(10f, 20f);
            item.TrimBottomRight = new PointF(10f, 0f);
            item.Output(output);
            using (Image written = Image.FromFile(Path.Combine(output, "page.png"))) {
                // 10% off the left and right and 20% off the top leave 480 x 640.
                Assert.Equal(new Size(480, 640), written.Size);
            }
            item.SetDirection(Direction.Framed);
            item.Frame = new RectangleF(25f, 25f, 50f, 50f);
            // The second write replaces the first file. The frame keeps the middle half in each
            // direction, which is 300 x 400.
            item.Output(output);
            using (Image written = Image.FromFile(Path.Combine(output, "page.png"))) {
                Assert.Equal(new Size(300, 400), written.Size);
            }
        }

        [Fact]
        public void PreviewFollowsTheItem() {
            CorrectionItem item = new CorrectionItem(DrawPage("page.png", 0f), Settings.Inst, false);
            PreviewCanvas canvas = new PreviewCanvas();
            canvas.SetItem(item);
            // The preview keeps the page's 600 x 800 size, so a displayed width of 300 halves
            // every measure.
            canvas.ImageWidth = 300;
            Assert.Equal(0.5, canvas.Magnification, 3);
            Assert.Equal(400, canvas.ImageHeight);

            // The rendering is not scaled, so (100, 166) lies on the first bar; the test expects a
            // 10° turn to change that pixel.
            Color before = ((Bitmap)canvas.GetImage()).GetPixel(100, 166);
            item.SetAngle(10f);
            canvas.Recalculate();
            Assert.NotEqual(before, ((Bitmap)canvas.GetImage()).GetPixel(100, 166));

            canvas.BeginRightDrag(new Point(10, 10));
            // Moves of 30 and 20 pixels over a 300 x 400 display give offsets of 10 and 5 percent.
            canvas.ContinueRightDrag(new Point(40, 30));
            canvas.EndRightDrag();
            Assert.Equal(new PointF(10f, 5f), item.GetOffset());

            canvas.ImageLocation = new Point(5, 5);
            item.Frame = new RectangleF(10f, 20f, 50f, 50f);
            // Expected result: (5 + 30, 5 + 80) with a size of 150 x 200.
            Assert.Equal(new RectangleF(35f, 85f, 150f, 200f), canvas.WorkArea);
        }
    }
}
