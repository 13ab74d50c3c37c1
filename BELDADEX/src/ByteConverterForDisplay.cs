/*
 * Turns a byte count into kilobytes through terabytes, using 1024 as the step between units. The
 * static methods give whole units by integer division. An instance keeps one byte count and either
 * formats it as text with up to two decimals, with or without a unit suffix, or returns it as a
 * number rounded to three decimals. The ByteFormat value picks the unit for both instance methods.
 */
using System;

namespace BELDADEX
{
    public class ByteConverterForDisplay
    {
        long globalByteStore;
        /// <summary>
        /// These static fields only hold the last result of the matching static method.
        /// </summary>
        static long kilobyteLong;
        static long megabyteLong;
        static long gigabyteLong;
        static long terabyteLong;
        string innerString;

        public ByteConverterForDisplay(long inBytes)
        {
            globalByteStore = inBytes;
        }

        public static long ConvertBytesToKB(long input)
        {
            // Integer division drops the remainder: 1536 bytes give 1.
            kilobyteLong = input / (1024);
            return kilobyteLong;
        }
        public static long ConvertBytesToMB(long input)
        {
            megabyteLong = input / (1024 * 1024);
            return megabyteLong;
        }
        public static long ConvertBytesToGB(long input)
        {
            gigabyteLong = input / (1024 * 1024 * 1024);
            return gigabyteLong;
        }
        public static long ConvertBytesToTB(long input)
        {
            // 1024 to the fourth power does not fit in an int, so the divisor is built as a double
            // and cast to long.
            terabyteLong = input / ((long)(1024d * 1024d * 1024d * 1024d));
            return terabyteLong;
        }

        public enum ByteFormat
        {
            None,
            kilobytes,
            megabytes,
            gigabytes,
            terabytes,
            // The main program's names: the units above, plain bytes, and the units with no suffix.
            KB = kilobytes, MB = megabytes, GB = gigabytes, TB = terabytes,
            /// <summary>
            /// Aliases share the values of the units they name, so the switches below treat KB and
            /// kilobytes the same.
            /// </summary>
            ByteFormatMB = megabytes, ByteFormatGB = gigabytes, ByteFormatTB = terabytes,
            ByteFormatBytes = 5,
            FormatMegaBytesWithoutSuffix = 6,
            FormatGigaBytesWithoutSuffix = 7,
            FormatTeraBytesWithoutSuffix = 8
        }

        public string ConvertForDisplay(ByteFormat outFormat)
        {
            const string fmtKB = "KB", fmtMB = "MB", fmtGB = "GB", fmtTB = "TB";
            const string destKB = fmtKB, destMB = fmtMB, destGB = fmtGB, destTB = fmtTB;

            switch (outFormat)
            {
                case ByteFormat.kilobytes:
                    double kilobytesDouble;
                    kilobytesDouble = globalByteStore / 1024f;
                    // Characters after #.## are copied as they stand, so 1536 bytes give 1.5KB;
                    // the # digits print no trailing zeros.
                    innerString = kilobytesDouble.ToString("#.##" + destKB);
                    break;
                case ByteFormat.megabytes:
                case ByteFormat.FormatMegaBytesWithoutSuffix:
                    double megabytesDouble;
                    megabytesDouble = globalByteStore / (1024f * 1024f);
                    // The suffix is added only for megabytes; the WithoutSuffix value prints just
                    // the number.
                    innerString = megabytesDouble.ToString("#.##" + (outFormat == ByteFormat.megabytes ? destMB : string.Empty));
                    break;
                case ByteFormat.gigabytes:
                case ByteFormat.FormatGigaBytesWithoutSuffix:
                    double gigabytesDouble;
                    gigabytesDouble = globalByteStore / (1024f * 1024f * 1024f);
                    innerString = gigabytesDouble.ToString("#.##" + (outFormat == ByteFormat.gigabytes ? destGB : string.Empty));
                    break;
                case ByteFormat.terabytes:
                case ByteFormat.FormatTeraBytesWithoutSuffix:
                    double terabytesDouble;
                    terabytesDouble = globalByteStore / (1024f * 1024f * 1024f * 1024f);
                    innerString = terabytesDouble.ToString("#.##" + (outFormat == ByteFormat.terabytes ? destTB : string.Empty));
                    break;
                case ByteFormat.ByteFormatBytes:
                    innerString = globalByteStore.ToString("0") + "B";
                    break;
            }
            // None matches no case, so innerString keeps whatever the last call set, or null on
            // the first call.
            return innerString;
        }
        public double ConvertForCalculations(ByteFormat outValue)
        {
            double output = 0;
            switch (outValue)
            {
                case ByteFormat.kilobytes:
                    output = globalByteStore / 1024f;
                    break;
                case ByteFormat.megabytes:
                case ByteFormat.FormatMegaBytesWithoutSuffix:
                    output = globalByteStore / (1024f * 1024f);
                    break;
                case ByteFormat.gigabytes:
                case ByteFormat.FormatGigaBytesWithoutSuffix:
                    output = globalByteStore / (1024f * 1024f * 1024f);
                    break;
                case ByteFormat.terabytes:
                case ByteFormat.FormatTeraBytesWithoutSuffix:
                    output = globalByteStore / (1024f * 1024f * 1024f * 1024f);
                    break;
            }
            // Rounds to three decimals: 1,500,000 bytes as megabytes are 1.4305... and come back
            // as 1.431. None and ByteFormatBytes match no case and return 0.
            output = Math.Round(output, 3);
            return output;
        }
    }
}
