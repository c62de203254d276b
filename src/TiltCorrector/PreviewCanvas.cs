/*
 * Keeps a copy of the current item's file, at most 1200 pixels on its longer side, plus the item's
 * rendering of it, displayed scaled by Magnification at ImageLocation. A right-button drag turns
 * mouse movement into the item's offset, in percent of the displayed size, and renders again.
 * WorkArea maps the item's frame onto display coordinates the same way.
 */
namespace TiltCorrector {
    using System;
    using System.Drawing;

    public sealed class PreviewCanvas {
        // Fields
        private const int PreviewSize = 1200;
        private Bitmap preview;
        private Bitmap image;
        private bool dragging;
        private Point dragStart;
        private PointF dragOffset;
        public CorrectionItem Current;
        /// <summary>
        /// The item's angle and offset at the moment SetItem selected it.
        /// </summary>
        public float OriginalAngle;
        public PointF OriginalOffset;
        public double Magnification = 1.0;
        public Point ImageLocation;

        // Methods
        public void SetItem(CorrectionItem item) {
            this.Current = item;
            if (this.preview != null) {
                this.preview.Dispose();
            }
            // Scaled like Analyze's work copy but with a limit of 1200: a 3000 x 2000 scan becomes
            // 1200 x 800.
            using (Image source = Image.FromFile(item.GetFilePath())) {
                double ratio = Math.Min(1.0, (double)PreviewSize / Math.Max(source.Width, source.Height));
                this.preview = new Bitmap(source, Math.Max(1, (int)(source.Width * ratio)), Math.Max(1, (int)(source.Height * ratio)));
            }
            this.OriginalAngle = item.GetAngle();
            this.OriginalOffset = item.GetOffset();
            this.ImageLocation = new Point(0, 0);
            this.Magnification = 1.0;
            this.Recalculate();
        }

        public void Recalculate() {
            if (this.Current == null) {
                return;
            }
            // The earlier rendering is disposed, so a bitmap obtained from GetImage becomes
            // unusable after the next Recalculate.
            if (this.image != null) {
                this.image.Dispose();
            }
            this.image = this.Current.Render(this.preview);
        }

        public Image GetImage() {
            return this.image;
        }

        public void BeginRightDrag(Point location) {
            this.dragging = true;
            this.dragStart = location;
            // Offsets during a drag are measured from the offset at its start, so movement is
            // never added twice.
            this.dragOffset = this.Current.GetOffset();
        }

        public void ContinueRightDrag(Point location) {
            if (!this.dragging) {
                return;
            }
            // Mouse travel in pixels becomes percent of the displayed image: 30 pixels across a
            // 300-pixel-wide display add 10 to X.
            this.Current.SetOffset(new PointF(
                this.dragOffset.X + (location.X - this.dragStart.X) * 100f / this.ImageWidth,
                this.dragOffset.Y + (location.Y - this.dragStart.Y) * 100f / this.ImageHeight));
            this.Recalculate();
        }

        public void EndRightDrag() {
            this.dragging = false;
        }

        // Properties
        public int ImageWidth {
            get { return (int)(this.image.Width * this.Magnification); }
            // Setting a width sets Magnification, and ImageHeight follows: width 300 on a 600 x
            // 800 rendering gives 0.5 and a height of 400. A rendering must exist, so SetItem has
            // to come first.
            set { this.Magnification = (double)value / this.image.Width; }
        }

        public int ImageHeight {
            get { return (int)(this.image.Height * this.Magnification); }
        }

        public RectangleF WorkArea {
            get {
                // Frame percent times displayed size, plus ImageLocation. For example, location
                // (5, 5) and frame (10, 20, 50, 50) at 300 x 400 give (35, 85, 150, 200).
                return new RectangleF(
                    this.ImageLocation.X + this.ImageWidth * this.Current.Frame.X / 100f,
                    this.ImageLocation.Y + this.ImageHeight * this.Current.Frame.Y / 100f,
                    this.ImageWidth * this.Current.Frame.Width / 100f,
                    this.ImageHeight * this.Current.Frame.Height / 100f);
            }
        }
    }
}
