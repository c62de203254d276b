/*
 * Encodes bytes as Base32: every five bits, most significant first, become a letter A–Z or a digit
 * 2–7, and '=' pads the text to a multiple of eight characters. Null or empty input throws
 * ArgumentNullException.
 */
namespace TiltCorrector {
    using System;

    public sealed class Base32Encoder {
        // Methods
        public static string ToString(byte[] input) {
            if ((input == null) || (input.Length == 0)) {
                throw new ArgumentNullException(StringDecoder.hz("VQOJK"));
            }
            // Five bytes make eight characters, and a partial block still takes eight, so a single
            // byte reserves 8.
            double blockCount = Math.Ceiling(input.Length / 5.0);
            int outputLength = (int)(blockCount * 8.0);
            char[] result = new char[outputLength];
            byte nextChar = 0;
            byte bitsRemaining = 5;
            int index = 0;
            foreach (byte current in input) {
                // bitsRemaining is how many bits nextChar still lacks, and the top bits of current
                // fill them. For 'f' (0x66), 0x66 >> 3 = 12 gives 'M', and the 3 low bits carry
                // over as 24, later written as 'Y'.
                nextChar = (byte)(nextChar | (current >> (8 - bitsRemaining)));
                result[index++] = ValueToChar(nextChar);
                if (bitsRemaining < 4) {
                    nextChar = (byte)((current >> (3 - bitsRemaining)) & 0x1f);
                    result[index++] = ValueToChar(nextChar);
                    bitsRemaining = (byte)(bitsRemaining + 5);
                }
                bitsRemaining = (byte)(bitsRemaining - 3);
                nextChar = (byte)((current << bitsRemaining) & 0x1f);
            }
            // When the input is a multiple of five bytes, no group is left over and nothing is
            // padded.
            if (index != outputLength) {
                result[index++] = ValueToChar(nextChar);
                while (index != outputLength) {
                    result[index++] = '=';
                }
            }
            return new string(result);
        }

        private static char ValueToChar(byte value) {
            return (char)(value < 26 ? 'A' + value : '2' + value - 26);
        }
    }
}
