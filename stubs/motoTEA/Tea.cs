// Stands in for the TEA cipher inside the original motoTEA.exe helper; the Radio stand-in compiles this file too.
using System.Globalization;

namespace motoTEA
{
    public static class Tea
    {
        public const uint Delta = 0x9E3779B9;
        public const int Rounds = 32;

        // Text that is not hex (after an optional 0x) counts as 0.
        public static uint ParseHex(string text)
        {
            if (text == null)
            {
                return 0;
            }
            string s = text.Trim();
            if (s.StartsWith("0x") || s.StartsWith("0X"))
            {
                s = s.Substring(2);
            }
            uint value;
            if (uint.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        public static uint[] ParseKey(string k0, string k1, string k2, string k3)
        {
            return new uint[] { ParseHex(k0), ParseHex(k1), ParseHex(k2), ParseHex(k3) };
        }

        public static void Encrypt(ref uint v0, ref uint v1, uint delta, uint[] key)
        {
            uint sum = 0;
            for (int i = 0; i < Rounds; i++)
            {
                sum += delta;
                v0 += ((v1 << 4) + key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + key[1]);
                v1 += ((v0 << 4) + key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + key[3]);
            }
        }

        // 16 uppercase hex digits: v0 then v1.
        public static string ToHex(uint v0, uint v1)
        {
            return v0.ToString("X8") + v1.ToString("X8");
        }
    }
}
