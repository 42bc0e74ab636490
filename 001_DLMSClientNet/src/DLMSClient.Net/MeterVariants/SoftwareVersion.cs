/*
 * Parses meter firmware version data into a PU Version, an optional MI Version and a display
 * string. It accepts raw bytes, a hex string, a pair of texts or a packed uint. The byte-based
 * constructors need at least four bytes. When exactly eight are given, the last four form the MI
 * version.
 */
using System;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    public class SoftwareVersion
    {
        public Version PuVersion { get; set; }
        public string PuVersionString { get; set; }
        /// <summary>
        /// When no MI part is present, this keeps its default of 0.0 and NeedMiVersion is cleared.
        /// </summary>
        public Version MiVersion { get; set; } = new Version();
        public bool NeedMiVersion { get; set; } = true;
        public string RawValue { get; set; }
        public SoftwareVersion(byte[] byteArr)
        {
            byte[] bytes = byteArr;
            string[] bytesAsStrings = bytes.Select(bt => bt.ToString()).ToArray();
            // Any length other than eight, four included, is treated as having no MI part.
            if (bytesAsStrings.Length == 8)
            {
                MiVersion = Version.Parse(string.Join(".", bytesAsStrings, 4, 4));
            }
            else
            {
                NeedMiVersion = false;
            }
            // For one of three fixed two-byte prefixes, the prefix is shown in hex and the version
            // comes from the high and low nibbles of the third byte plus the fourth byte. Third
            // byte 0x25 and fourth byte 7 give 2.5.7. Any other prefix gives a plain dotted
            // version, so bytes 1,2,3,4 give 1.2.3.4.
            if (bytes[0] == 0x9C && bytes[1] == 0x40 || bytes[0] == 0xC3 && bytes[1]==0xB4 || (bytes[0] == 0xc4 && bytes[1] == 0x18))
            {
                ushort version = (ushort)(bytes[0] << 8 | bytes[1]);
                PuVersionString = $"{DataHelper.IntToHex(version)} {bytes[2] >> 4} {bytes[2] & 0x0F} {bytes[3]}";
                PuVersion = Version.Parse($"{bytes[2]>>4}.{bytes[2]&0x0F}.{bytes[3]}");
            }
            else 
            {
                PuVersion = Version.Parse(string.Join(".", bytesAsStrings, 0, 4));
                PuVersionString = PuVersion.ToString();
            } 
        }

        /// <summary>
        /// Same parsing as the byte constructor, but it first converts the hex text and keeps the
        /// original text in RawValue.
        /// </summary>
        public SoftwareVersion(string hexStr)
        {
            RawValue = hexStr;
            byte[] bytes = DataHelper.StringToByteArray(hexStr);
            string[] bytesAsStrings = bytes.Select(bt => bt.ToString()).ToArray();
            if (bytesAsStrings.Length == 8)
            {
                MiVersion = Version.Parse(string.Join(".", bytesAsStrings, 4, 4));
            }
            else
            {
                NeedMiVersion = false;
            }
            if (bytes[0] == 0x9C && bytes[1] == 0x40 || bytes[0] == 0xC3 && bytes[1] == 0xB4 || (bytes[0] == 0xc4 && bytes[1] == 0x18))
            {
                ushort version = (ushort)(bytes[0] << 8 | bytes[1]);
                PuVersionString = $"{DataHelper.IntToHex(version)} {bytes[2] >> 4} {bytes[2] & 0x0F} {bytes[3]}";
                PuVersion = Version.Parse($"{bytes[2] >> 4}.{bytes[2] & 0x0F}.{bytes[3]}");
            }
            else
            {
                PuVersion = Version.Parse(string.Join(".", bytesAsStrings, 0, 4));
                PuVersionString = PuVersion.ToString();
            }
        }

        /// <summary>
        /// Builds from text where "-" means absent. An absent PU version leaves PuVersion null and
        /// only sets a fixed display string.
        /// </summary>
        public SoftwareVersion(string miVersion, string puVersion)
        {
            if (miVersion.Equals("-"))
            {
                NeedMiVersion = false;
            }
            else
            {
                MiVersion = Version.Parse(miVersion);
                NeedMiVersion = true;
            }
            if (puVersion.Equals("-"))
            {
                PuVersionString = "Garlania_pp_soft";
            }
            else
            {
                PuVersionString = puVersion;
                // When plain parsing fails, it takes the text after the last 'h', drops its first
                // character and turns spaces into dots, so a text ending in "h 2 5 7" yields
                // 2.5.7.
                PuVersion = Version.TryParse(puVersion, out var plainVersion) ? plainVersion : Version.Parse(puVersion.Split('h').Last().Remove(0, 1).Replace(" ", "."));
            }
        }

        public SoftwareVersion(uint version)
        {
            RawValue = version.ToString();
            NeedMiVersion=false;
            // On a little-endian machine, reversing puts the most significant byte first.
            // 0x12345607 gives bytes 12 34 56 07, shown as 0x1234 in hex with version 5.6.7.
            var bytes = BitConverter.GetBytes(version).Reverse().ToArray();
            // Reversing the first two bytes back before ToUInt16 rebuilds the top 16 bits of the
            // value as the prefix.
            ushort miVersion = BitConverter.ToUInt16(bytes.Take(2).Reverse().ToArray(), 0);
            PuVersionString = $"{DataHelper.IntToHex(miVersion)} {bytes[2] >> 4} {bytes[2] & 0x0F} {bytes[3]}";
            PuVersion = Version.Parse($"{bytes[2] >> 4}.{bytes[2] & 0x0F}.{bytes[3]}");
        }
    }
}
