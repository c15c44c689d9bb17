/*
 * Stores string settings under HKEY_CURRENT_USER, either in one key per product or in the shared
 * parent key.
 */
using Microsoft.Win32;

namespace XJPowerPoint
{
    /// <summary>
    /// 当前用户注册表里的设置：Read/Write 是本产品的，ReadGlobal/WriteGlobal 是各产品共用的。
    /// 没有的值读为 ""。
    /// </summary>
    static class Setting
    {
        private const string KEY_GLOBAL = @"Software\XJPowerPoint";

        public static string Read(string name)
        {
            // With producetID "2" this is Software\XJPowerPoint\2, a subkey of the shared key.
            return read(KEY_GLOBAL + @"\" + IProduct.instance().producetID(), name);
        }

        public static void Write(string name, string value)
        {
            write(KEY_GLOBAL + @"\" + IProduct.instance().producetID(), name, value);
        }

        public static string ReadGlobal(string name)
        {
            return read(KEY_GLOBAL, name);
        }

        public static void WriteGlobal(string name, string value)
        {
            write(KEY_GLOBAL, name, value);
        }

        private static string read(string key, string name)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
            {
                // A missing key and a missing value both read as ""; a non-string value is
                // returned through ToString.
                object v = k == null ? null : k.GetValue(name);
                return v == null ? "" : v.ToString();
            }
        }

        private static void write(string key, string name, string value)
        {
            // CreateSubKey opens the key, or creates it along with any missing parents. null is
            // stored as "", so it reads back the same way as a missing value.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
            {
                k.SetValue(name, value ?? "");
            }
        }
    }
}
