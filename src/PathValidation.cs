/*
 * Returns whether a bare file name meets Windows rules: not empty, no trailing dot or space, and
 * no reserved or control characters. Device names are refused too, even with an extension, so
 * "nul.txt" fails.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace MotoTRBO_OpenTrack
{
    // File-name rules of Windows, where the fence files are also kept.
    public class PathValidation
    {
        private static readonly char[] InvalidChars = "<>:\"/\\|?*".ToCharArray();

        public bool IsValidFilename(string Nome)
        {
            if (string.IsNullOrEmpty(Nome) || Nome.EndsWith(".") || Nome.EndsWith(" ")) return false;
            if (Nome.IndexOfAny(InvalidChars) >= 0 || Nome.Any(char.IsControl)) return false;
            return !Regex.IsMatch(Nome, @"^(CON|PRN|AUX|NUL|COM[1-9]|LPT[1-9])(\..*)?$", RegexOptions.IgnoreCase);
        }
    }
}
