namespace TiltCorrector.Properties {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal sealed class Resources {
        // Fields
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        // Methods
        internal Resources() {
        }

        // Properties
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager manager = new ResourceManager(StringDecoder.hz("kVSK|PMMZ\\KPM\x0011oMPOZMKVZL\x0011mZLPJM\\ZL"), typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static string accurate {
            get {
                return ResourceManager.GetString(StringDecoder.hz("^\\\\JM^KZ"), resourceCulture);
            }
        }

        internal static string AutoCenteringDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("~JKP|ZQKZMVQX{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string AutoDirectionCheckDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("~JKP{VMZ\\KVPQ|WZ\\T{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string AutoTrimDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("~JKPkMVR{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string cancelRetouch {
            get {
                return ResourceManager.GetString(StringDecoder.hz("\\^Q\\ZSmZKPJ\\W"), resourceCulture);
            }
        }

        internal static string CenteringThresholdDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz(""), resourceCulture);
            }
        }

        internal static string CenterLineColorDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("|ZQKZMsVQZ|PSPM{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string downOffset {
            get {
                return ResourceManager.GetString(StringDecoder.hz("[PHQpYYLZK"), resourceCulture);
            }
        }

        internal static string fileView {
            get {
                return ResourceManager.GetString(StringDecoder.hz("YVSZiVZH"), resourceCulture);
            }
        }

        internal static string GridColorDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("xMV[|PSPM{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string JpegQualityDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("uOZXnJ^SVKF{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string KeepOriginalColorDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("tZZOpMVXVQ^S|PSPM{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string KeepOriginalDpiDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("tZZOpMVXVQ^S{OV{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string leftOffset {
            get {
                return ResourceManager.GetString(StringDecoder.hz("SZYKpYYLZK"), resourceCulture);
            }
        }

        internal static string License1 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\u000E"), resourceCulture);
            }
        }

        internal static string License2 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\r"), resourceCulture);
            }
        }

        internal static string License3 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\u000C"), resourceCulture);
            }
        }

        internal static string License4 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\u000B"), resourceCulture);
            }
        }

        internal static string License5 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\n"), resourceCulture);
            }
        }

        internal static string License6 {
            get {
                return ResourceManager.GetString(StringDecoder.hz("sV\\ZQLZ\t"), resourceCulture);
            }
        }

        internal static string next {
            get {
                return ResourceManager.GetString(StringDecoder.hz("QZGK"), resourceCulture);
            }
        }

        internal static string OutputPathDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("pJKOJKo^KW{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string ParallelDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("o^M^SSZS{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string ParticleReductionDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("o^MKV\\SZmZ[J\\KVPQ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string PngCompressionDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("oQX|PROMZLLVPQ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string PostAppDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("oPLK~OO{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string preference {
            get {
                return ResourceManager.GetString(StringDecoder.hz("OMZYZMZQ\\Z"), resourceCulture);
            }
        }

        internal static string PreTrimDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("oMZkMVR{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string prev {
            get {
                return ResourceManager.GetString(StringDecoder.hz("OMZI"), resourceCulture);
            }
        }

        internal static string QuickOutput1Description {
            get {
                return ResourceManager.GetString(StringDecoder.hz("nJV\\TpJKOJK\u000E{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string QuickOutput2Description {
            get {
                return ResourceManager.GetString(StringDecoder.hz("nJV\\TpJKOJK\r{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string retouch {
            get {
                return ResourceManager.GetString(StringDecoder.hz("MZKPJ\\W"), resourceCulture);
            }
        }

        internal static string RetouchAppDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("mZKPJ\\W~OO{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string rightOffset {
            get {
                return ResourceManager.GetString(StringDecoder.hz("MVXWKpYYLZK"), resourceCulture);
            }
        }

        internal static string SearchRangeDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("lZ^M\\Wm^QXZ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string SkipPreTrimFileDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("lTVOoMZkMVRyVSZ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string StartingWithFileViewDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("lK^MKVQXhVKWyVSZiVZH{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string ThumbSizeDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("kWJR]lVEZ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string TrimGridColorDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("kMVRxMV[|PSPM{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string TrimMarginDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("kMVRr^MXVQ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string TrimRatioDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("kMVRm^KVP{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string turnLeft {
            get {
                return ResourceManager.GetString(StringDecoder.hz("KJMQsZYK"), resourceCulture);
            }
        }

        internal static string turnRight {
            get {
                return ResourceManager.GetString(StringDecoder.hz("KJMQmVXWK"), resourceCulture);
            }
        }

        internal static string upOffset {
            get {
                return ResourceManager.GetString(StringDecoder.hz("JOpYYLZK"), resourceCulture);
            }
        }

        internal static string UseToolTipDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("jLZkPPSkVO{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string ValidPixelThresholdDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("i^SV[oVGZSkWMZLWPS[{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string WorkAreaColorDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("hPMT~MZ^|PSPM{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string WorkSizeDescription {
            get {
                return ResourceManager.GetString(StringDecoder.hz("hPMTlVEZ{ZL\\MVOKVPQ"), resourceCulture);
            }
        }

        internal static string zoomIn {
            get {
                return ResourceManager.GetString(StringDecoder.hz("EPPRvQ"), resourceCulture);
            }
        }

        internal static string zoomOut {
            get {
                return ResourceManager.GetString(StringDecoder.hz("EPPRpJK"), resourceCulture);
            }
        }
    }
}
