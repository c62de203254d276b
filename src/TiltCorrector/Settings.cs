/*
 * Stores the program's preferences as one serializable object reached through Inst, which is
 * created with defaults on first use. Key bindings, colours, paths and the analysis values behind
 * ISettingsProvider are saved and restored with BinaryFormatter. Loading replaces Inst with the
 * object from the file, and any failure while saving or loading is ignored.
 */
namespace TiltCorrector {
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;

    [Serializable]
    public sealed class Settings : ISettingsProvider {
        // Fields
        public static string defaultpath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "settings.dat");
        private static Settings _instance;

        /// <summary>
        /// Default key bindings; they are saved and loaded with the rest of the object.
        /// </summary>
        public Keys turnLeftKey = Keys.Q;
        public Keys turnRightKey = Keys.E;
        public Keys upOffsetKey = Keys.W;
        public Keys leftOffsetKey = Keys.A;
        public Keys downOffsetKey = Keys.S;
        public Keys rightOffsetKey = Keys.D;
        public Keys zoomInKey = Keys.Z;
        public Keys zoomOutKey = Keys.X;
        public Keys accurateKey = Keys.C;
        public Keys cancelRetouchKey = Keys.R;
        public Keys retouchKey = Keys.T;
        public Keys fileViewKey = Keys.V;
        public Keys prevKey = Keys.PageUp;
        public Keys nextKey = Keys.PageDown;
        public Keys preferenceKey = Keys.P;

        // Methods
        private Settings() {
        }

        public void SaveToFile(string path) {
            try {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream stream = new FileStream(path, FileMode.Create)) {
                    // Writes Inst, which need not be the object this method is called on, and
                    // creates or replaces the file. Errors are swallowed, so the caller learns
                    // nothing of a failure.
                    formatter.Serialize(stream, Inst);
                }
            } catch {
            }
        }

        public void LoadFromFile(string path) {
            try {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream stream = new FileStream(path, FileMode.Open)) {
                    // Only Inst changes; the instance this method is called on keeps its values,
                    // so callers must read Settings.Inst again afterwards. A missing or unreadable
                    // file leaves Inst as it was.
                    Inst = (Settings)formatter.Deserialize(stream);
                }
            } catch {
            }
        }

        // Properties
        public static Settings Inst {
            get {
                // Assigning null makes the next read build fresh defaults, which the tests rely
                // on.
                if (_instance == null) {
                    _instance = new Settings();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        public bool Licensed {
            // Always false.
            get { return false; }
        }

        public int ThumbSize { get; set; } = 100;
        public string OutputPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        public Color WorkAreaColor { get; set; } = Color.Red;
        public Color GridColor { get; set; } = Color.LightGray;
        public Color CenterLineColor { get; set; } = Color.Blue;
        public Color TrimGridColor { get; set; } = Color.Green;
        public bool StartingWithFileView { get; set; }
        public bool UseToolTip { get; set; } = true;
        public string RetouchApp { get; set; } = "";
        /// <summary>
        /// Analysis values: the tilt search in degrees either way, the darkness limit on the 0–255
        /// mean, the encoder quality, and the longer side of the work copy in pixels.
        /// </summary>
        public float SearchRange { get; set; } = 5f;
        public int ValidPixelThreshold { get; set; } = 128;
        public bool AutoCentering { get; set; } = true;
        public int JpegQuality { get; set; } = 90;
        public int WorkSize { get; set; } = 800;
    }
}
