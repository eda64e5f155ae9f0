// Part of the add-in framework's stand-in: where the spreadsheet finds the add-ins it loads at
// start, the values OPEN, OPEN1, OPEN2, ... of its options key under the current user, each
// naming an add-in file.
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public static class AddinRegistry
    {
        public const string OptionsKey = "Software\\Microsoft\\Office\\Excel\\Options";

        internal static void Register(string path)
        {
            if (Find(path) != null)
                return;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OptionsKey))
            {
                int i = 0;
                while (key.GetValue(ValueName(i)) != null)
                    i++;
                key.SetValue(ValueName(i), "\"" + path + "\"");
            }
        }

        internal static void Unregister(string path)
        {
            string name = Find(path);
            if (name == null)
                return;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OptionsKey, true))
                key.DeleteValue(name);
        }

        /// <summary>
        /// The name of the value that records the add-in at path, or null.
        /// </summary>
        public static string Find(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OptionsKey))
            {
                if (key == null)
                    return null;
                foreach (string name in key.GetValueNames())
                    if (name.StartsWith("OPEN") && (key.GetValue(name) as string) == "\"" + path + "\"")
                        return name;
            }
            return null;
        }

        private static string ValueName(int i)
        {
            return i == 0 ? "OPEN" : "OPEN" + i;
        }
    }
}
