// Stands in for motoTEA.exe, the helper that Form1.Cypher() runs to TEA-encrypt the XNL auth seed.
using System;
using System.IO;

namespace motoTEA
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 8)
            {
                Console.Error.WriteLine("usage: motoTEA W0 W1 DELTA K1 K2 K3 K4 OUTPUT_FILE");
                return 1;
            }
            uint v0 = Tea.ParseHex(args[0]);
            uint v1 = Tea.ParseHex(args[1]);
            uint delta = Tea.ParseHex(args[2]);
            uint[] key = Tea.ParseKey(args[3], args[4], args[5], args[6]);
            Tea.Encrypt(ref v0, ref v1, delta, key);

            string path = args[7].Replace('\\', Path.DirectorySeparatorChar);
            string nl = Environment.NewLine;
            string text = "TEA " + Tea.Rounds + " rounds" + nl + "Resultado: " + Tea.ToHex(v0, v1) + nl + "OK" + nl;
            File.WriteAllText(path, text);
            return 0;
        }
    }
}
