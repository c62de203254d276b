/*
 * Holds one page file's correction: a tilt angle in degrees, an offset and a frame in percent of
 * the image, a side, and trim margins. Analyze measures these on a downscaled copy by finding the
 * turn under which dark pixels pack into the fewest rows. Render applies the angle and offset to
 * any image. Output renders the full file, cuts away the trims or keeps the frame, and saves the
 * result under the same name in another folder. Settings come from the ISettingsProvider given at
 * construction, and the constructor runs Analyze when its flag is set.
 */
namespace TiltCorrector {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using TiltCorrectorDLL;

    public sealed class CorrectionItem {
        // Fields
        private readonly string filePath;
        private readonly ISettingsProvider settings;
        /// <summary>
        /// Degrees handed to Graphics.RotateTransform, so a positive value turns clockwise on
        /// screen. Analyze sets it in steps of 0.1.
        /// </summary>
        private float angle;
        /// <summary>
        /// Shift of the rotated image in percent of its width (X) and height (Y). Both
        /// PreviewCanvas drags and AutoCentering write it.
        /// </summary>
        private PointF offset;
        /// <summary>
        /// The form's batch analysis skips items that are Locked or Ignored, and output skips
        /// Ignored items.
        /// </summary>
        public bool Locked;
        public bool Ignored;
        /// <summary>
        /// Set by Analyze when no dark pixel is found or when the best tilt lies at either end of
        /// the search range.
        /// </summary>
        public bool Flagged;
        public bool AngleChanged;
        public bool Trimmed;
        /// <summary>
        /// TrimTopLeft holds the left and top margins and TrimBottomRight the right and bottom
        /// margins, all in percent. Output cuts them away unless the item is Framed.
        /// </summary>
        public PointF TrimTopLeft;
        public PointF TrimBottomRight;
        /// <summary>
        /// Kept area in percent of the image. Output uses it only when Direction is Framed, and the
        /// default keeps everything.
        /// </summary>
        public RectangleF Frame = new RectangleF(0f, 0f, 100f, 100f);

        // Methods
        public CorrectionItem(string filePath, ISettingsProvider settings, bool analyze) {
            this.filePath = filePath;
            this.settings = settings;
            if (analyze) {
                this.Analyze();
            }
        }

        public string GetFilePath() {
            return this.filePath;
        }

        public string GetFileName() {
            return Path.GetFileName(this.filePath);
        }

        public Direction GetDirection() {
            return this.Direction;
        }

        public void SetDirection(Direction direction) {
            this.Direction = direction;
        }

        public float GetAngle() {
            return this.angle;
        }

        public void SetAngle(float angle) {
            this.angle = angle;
        }

        public PointF GetOffset() {
            return this.offset;
        }

        public void SetOffset(PointF offset) {
            this.offset = offset;
        }

        public void SetCorrection(float angle, PointF offset) {
            this.angle = angle;
            this.offset = offset;
        }

        public PointF GetTrimTopLeft() {
            return this.TrimTopLeft;
        }

        public PointF GetTrimBottomRight() {
            return this.TrimBottomRight;
        }

        public void Analyze() {
            List<PointF> content = new List<PointF>();
            int width, height;
            using (Image source = Image.FromFile(this.filePath)) {
                // Scales down so the longer side is at most WorkSize, and never scales up. A 1600
                // x 1200 file at WorkSize 800 gives ratio 0.5 and an 800 x 600 copy. Max(1, …)
                // keeps either side from reaching zero.
                double ratio = Math.Min(1.0, (double)this.settings.WorkSize / Math.Max(source.Width, source.Height));
                width = Math.Max(1, (int)(source.Width * ratio));
                height = Math.Max(1, (int)(source.Height * ratio));
                using (Bitmap work = new Bitmap(source, width, height)) {
                    BitmapData data = work.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    int[] pixels = new int[width * height];
                    // In Format32bppArgb each int is one pixel. Because pixels are in row order,
                    // index % width gives x and index / width gives y.
                    Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                    work.UnlockBits(data);
                    for (int index = 0; index < pixels.Length; index++) {
                        Color pixel = Color.FromArgb(pixels[index]);
                        // A pixel counts as content when the integer mean of R, G and B is below
                        // the threshold; alpha is ignored. Points are stored relative to the image
                        // centre, so the turns below pivot there.
                        if ((pixel.R + pixel.G + pixel.B) / 3 < this.settings.ValidPixelThreshold) {
                            content.Add(new PointF(index % width - width / 2f, index / width - height / 2f));
                        }
                    }
                }
            }
            // Without content, the angle, side, offset and frame keep their earlier values.
            if (content.Count == 0) {
                this.Flagged = true;
                return;
            }
            // The tilt: the turn that makes the rows of content sharpest.
            int steps = (int)Math.Round(this.settings.SearchRange * 10f);
            // A point lies at most half the diagonal from the centre, so its projection plus
            // rowCount / 2 always lands inside the array.
            int rowCount = (int)Math.Sqrt(width * width + height * height) + 3;
            int bestStep = 0;
            double bestScore = -1.0;
            for (int step = -steps; step <= steps; step++) {
                double radians = step / 10.0 * Math.PI / 180.0;
                double sin = Math.Sin(radians), cos = Math.Cos(radians);
                long[] rows = new long[rowCount];
                foreach (PointF point in content) {
                    rows[(int)Math.Round(point.X * sin + point.Y * cos) + rowCount / 2]++;
                }
                // Summing squared counts rewards concentration. For example, 100 points in 10 rows
                // of 10 score 1000, while the same points spread over 20 rows of 5 score 500.
                double score = rows.Sum(count => (double)count * count);
                // On a tie the smaller turn wins. Between -k and +k, the earlier -k stays.
                if (score > bestScore || (score == bestScore && Math.Abs(step) < Math.Abs(bestStep))) {
                    bestScore = score;
                    bestStep = step;
                }
            }
            this.angle = bestStep / 10f;
            this.AngleChanged = bestStep != 0;
            // Flagged is overwritten here, so a page flagged earlier whose tilt now falls inside
            // the range loses the flag.
            this.Flagged = Math.Abs(bestStep) == steps;
            // The content's box after that turn.
            double turn = this.angle * Math.PI / 180.0, turnSin = Math.Sin(turn), turnCos = Math.Cos(turn);
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            // Turning each point by the found angle lines the content up as Render will draw it,
            // which gives its upright bounding box.
            foreach (PointF point in content) {
                float x = (float)(point.X * turnCos - point.Y * turnSin);
                float y = (float)(point.X * turnSin + point.Y * turnCos);
                left = Math.Min(left, x);
                right = Math.Max(right, x);
                top = Math.Min(top, y);
                bottom = Math.Max(bottom, y);
            }
            float centerX = (left + right) / 2f, centerY = (top + bottom) / 2f;
            // A Framed item keeps its side. Otherwise, a box centre left of the middle means Left,
            // and anything else means Right.
            if (this.Direction != Direction.Framed) {
                this.Direction = centerX < 0f ? Direction.Left : Direction.Right;
            }
            if (this.settings.AutoCentering) {
                // Moves the box centre onto the image centre. A box centred 90 pixels left on a
                // 600-pixel width gives an X offset of 15.
                this.offset = new PointF(-centerX * 100f / width, -centerY * 100f / height);
            }
            // Converts the box from centre-based work pixels to percent of the image, shifted by
            // the offset so it surrounds the content after centring. With AutoCentering off, the
            // earlier offset is used.
            this.Frame = new RectangleF(
                (left + width / 2f) * 100f / width + this.offset.X, (top + height / 2f) * 100f / height + this.offset.Y,
                (right - left) * 100f / width, (bottom - top) * 100f / height);
        }

        /// <summary>
        /// Returns a new bitmap the same size as source, which the caller must dispose; corners
        /// left uncovered by the turn stay white. GDI+ applies the three transforms last to first:
        /// the image centre moves to the origin, turns by angle, then lands at the middle plus the
        /// offset. For example, an offset of 15 on a 600-pixel width shifts the image 90 pixels
        /// right.
        /// </summary>
        public Bitmap Render(Image source) {
            Bitmap result = new Bitmap(source.Width, source.Height);
            using (Graphics graphics = Graphics.FromImage(result)) {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.TranslateTransform(source.Width * (0.5f + this.offset.X / 100f), source.Height * (0.5f + this.offset.Y / 100f));
                graphics.RotateTransform(this.angle);
                graphics.TranslateTransform(-source.Width / 2f, -source.Height / 2f);
                graphics.DrawImage(source, 0, 0, source.Width, source.Height);
            }
            return result;
        }

        /// <summary>
        /// Writes the corrected full-size file into folder under its own name, replacing any file
        /// of that name already there.
        /// </summary>
        public void Output(string folder) {
            using (Image source = Image.FromFile(this.filePath))
            using (Bitmap rendered = this.Render(source)) {
                // Trims become a kept rectangle. Margins of left 10, top 20, right 10 and bottom 0
                // keep 10–90 by 20–100 percent, which is 480 x 640 pixels of a 600 x 800 page.
                RectangleF kept = this.Direction == Direction.Framed ? this.Frame
                    : RectangleF.FromLTRB(this.TrimTopLeft.X, this.TrimTopLeft.Y, 100f - this.TrimBottomRight.X, 100f - this.TrimBottomRight.Y);
                Rectangle area = Rectangle.Round(new RectangleF(
                    kept.X * rendered.Width / 100f, kept.Y * rendered.Height / 100f,
                    kept.Width * rendered.Width / 100f, kept.Height * rendered.Height / 100f));
                // Clipping to the bitmap keeps the Clone area inside it when a frame or rounding
                // reaches past an edge.
                area.Intersect(new Rectangle(Point.Empty, rendered.Size));
                using (Bitmap output = rendered.Clone(area, rendered.PixelFormat)) {
                    string extension = "*" + Path.GetExtension(this.filePath).ToUpperInvariant();
                    // The encoder is picked by the source extension in upper case, such as *.PNG.
                    // First throws InvalidOperationException when no encoder lists that extension.
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(encoder => encoder.FilenameExtension.Split(';').Contains(extension));
                    EncoderParameters parameters = new EncoderParameters(1);
                    // The quality setting is passed to whichever encoder was picked.
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)this.settings.JpegQuality);
                    output.Save(Path.Combine(folder, this.GetFileName()), codec, parameters);
                }
            }
        }

        // Properties
        public string Filename {
            get { return this.GetFileName(); }
        }

        /// <summary>
        /// Stays None until Analyze or SetDirection sets it.
        /// </summary>
        public Direction Direction { get; set; }

        public float Angle {
            get { return this.angle; }
        }

        public PointF Offset {
            get { return this.offset; }
        }
    }
}
