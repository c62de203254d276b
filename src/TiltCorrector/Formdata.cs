/*
 * Holds window layout settings as one shared instance reached through Inst, and persists it with
 * BinaryFormatter to a file beside the executable. LoadFromFile replaces the shared instance with
 * the deserialized one, and SaveToFile writes the shared instance, whichever object it is called
 * on. Both swallow every exception, so a missing or unreadable file leaves the defaults in place.
 */
namespace TiltCorrector {
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    [Serializable]
    public sealed class Formdata {
        // Fields
        public static string defaultpath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), StringDecoder.hz("YPMR[^K^\x0011GRS"));
        /// <summary>
        /// Created on the first read of Inst. LoadFromFile swaps it, so code holding an earlier
        /// reference keeps the old values.
        /// </summary>
        private static Formdata _instance;

        public int AngleIndex = 2;
        public int AngleWidth = 48;
        public Size fileListSize = new Size(196, 472);
        /// <summary>
        /// The defaults give the four Index fields the distinct values 0 to 3, with FilenameIndex
        /// left at 0.
        /// </summary>
        public int FilenameIndex;
        public int FilenameWidth = 48;
        public bool GridCheckBox = true;
        public int GridSpacing = 30;
        public Point mainFormLoc = new Point(0, 0);
        public Size mainFormSize = new Size(680, 640);
        public int OffsetIndex = 3;
        public int OffsetWidth = 48;
        public int DirectionIndex = 1;
        public int DirectionWidth = 48;

        // Methods
        private Formdata() {
        }

        public void SaveToFile() {
            try {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream stream = new FileStream(defaultpath, FileMode.Create)) {
                    formatter.Serialize(stream, Inst);
                }
            } catch {
            }
        }

        public void LoadFromFile() {
            try {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream stream = new FileStream(defaultpath, FileMode.Open)) {
                    Inst = (Formdata)formatter.Deserialize(stream);
                }
            } catch {
            }
        }

        // Properties
        public static Formdata Inst {
            get {
                if (_instance == null) {
                    _instance = new Formdata();
                }
                return _instance;
            }
            set { _instance = value; }
        }
    }
}
