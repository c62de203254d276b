// Stand-in for the string runtime that the obfuscated build carried. It decodes nothing:
// each call returns the text it is given, unchanged.
namespace TiltCorrector {
    public static class StringDecoder {
        public static string hz(string text) {
            return text;
        }

        public static string Decode(string text) {
            return text;
        }
    }
}
