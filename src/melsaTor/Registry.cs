/*
 * Reads and writes values and keys under one per-user root through Microsoft.Win32. Reads open the
 * key read-only and turn a missing key, a missing value or a value of another kind into the
 * caller's default, an empty list or an empty array, so callers never get null back. Writes create
 * the key path first, so nothing has to exist beforehand, and every key opened here is disposed
 * before the method returns.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace melsaTor
{
    /// <summary>
    /// Settings kept under HKEY_CURRENT_USER\Software\melsaTor; each path is relative to that key,
    /// its parts separated by backslashes.
    /// </summary>
    internal static class Registry
    {
        private const string RootKey = "Software\\melsaTor";

        private static RegistryKey OpenKey(string path, bool writable = false)
        {
            // OpenSubKey gives null for a missing key, and each caller here handles that with ?.
            // rather than an exception.
            return Microsoft.Win32.Registry.CurrentUser.OpenSubKey($"{RootKey}\\{path}", writable);
        }

        private static RegistryKey OpenOrCreateKey(string path)
        {
            return Microsoft.Win32.Registry.CurrentUser.CreateSubKey($"{RootKey}\\{path}");
        }

        private static object GetValue(string path, string name)
        {
            using (var key = OpenKey(path))
            {
                return key?.GetValue(name);
            }
        }

        internal static string GetStringValue(string path, string name, string defaultValue)
        {
            // A value stored as a DWORD is no string, so the cast yields null and defaultValue is
            // returned.
            return GetValue(path, name) as string ?? defaultValue;
        }

        internal static int GetDwordValue(string path, string name, int defaultValue)
        {
            // DWORD values come back boxed as int; a QWORD comes back as long, fails the cast and
            // gives defaultValue.
            return GetValue(path, name) as int? ?? defaultValue;
        }

        /// <summary>
        /// The strings of a multi-string value; empty, with found false, where it is missing.
        /// </summary>
        internal static List<string> GetStringList(string path, string name, out bool found)
        {
            var value = GetValue(path, name) as string[];
            // found tells a missing value apart from a stored empty list, since both return an
            // empty list.
            found = value != null;
            return value?.ToList() ?? new List<string>();
        }

        internal static string[] GetSubkeyList(string path)
        {
            using (var key = OpenKey(path))
            {
                return key?.GetSubKeyNames() ?? new string[0];
            }
        }

        internal static bool KeyExists(string path, string subkey)
        {
            using (var key = OpenKey($"{path}\\{subkey}"))
            {
                return key != null;
            }
        }

        internal static void CreateKey(string path, string subkey)
        {
            // CreateSubKey makes every missing key along the path; the handle is needed only for
            // that and is closed at once.
            OpenOrCreateKey($"{path}\\{subkey}").Dispose();
        }

        /// <summary>
        /// Removes the subkey with all that is below it.
        /// </summary>
        internal static void RemoveKey(string path, string subkey)
        {
            // Deleting needs the parent opened writable; false keeps a missing subkey from
            // throwing, and ?. skips a missing parent.
            using (var key = OpenKey(path, true))
            {
                key?.DeleteSubKeyTree(subkey, false);
            }
        }

        internal static void SetStringValue(string path, string name, string value)
        {
            SetValue(path, name, value, RegistryValueKind.String);
        }

        internal static void SetDwordValue(string path, string name, int value)
        {
            SetValue(path, name, value, RegistryValueKind.DWord);
        }

        internal static void SetStringListValue(string path, string name, string[] value)
        {
            SetValue(path, name, value, RegistryValueKind.MultiString);
        }

        private static void SetValue(string path, string name, object value, RegistryValueKind kind)
        {
            using (var key = OpenOrCreateKey(path))
            {
                key.SetValue(name, value, kind);
            }
        }
    }
}
