// Stand-in for the maker's licence machinery, which is not part of this project: compiled into
// the add-in with the rest of TAPInternal.TAPCore. It refuses every key, names no licensee and
// decodes no text (Convert returns its argument unchanged).
namespace TAPInternal
{
    internal static partial class TAPCore
    {
        /// <summary>
        /// Negative for a licensed key, 0 for neither licensed nor in trial, positive for trial:
        /// every key is refused.
        /// </summary>
        public static int LicenseState(string key)
        {
            return 0;
        }

        public static string Licensee
        {
            get { return ""; }
        }

        public static string Convert(string text)
        {
            return text;
        }
    }
}
