using Microsoft.Win32;

namespace RegistryHelpers
{
    /// <summary>
    /// Reads and writes one named value under a subkey of a registry root.
    /// </summary>
    class RegistryHelper
    {
        /// <summary>
        /// Whether the subkey exists and holds a value of that name.
        /// </summary>
        public bool isRegedit(RegistryKey root, string subkey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subkey))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        /// <summary>
        /// The value as text, or null when it is absent.
        /// </summary>
        public string GetRegeditValue(RegistryKey root, string subkey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subkey))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? null : value.ToString();
            }
        }

        /// <summary>
        /// Writes the value as a string, creating the subkey when it is missing.
        /// </summary>
        public void SetRegeditValue(RegistryKey root, string subkey, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(subkey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
