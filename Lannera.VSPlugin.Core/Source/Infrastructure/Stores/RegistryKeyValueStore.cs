/*
 * Stores typed values as named entries under HKEY_CURRENT_USER\Software\Lannera in the Windows
 * registry.
 */
namespace Lannera.VSPlugin.Core.Source.Infrastructure.Stores
{
    using System;
    using Contracts.Infrastructure;
    using Microsoft.Win32;

    public class RegistryKeyValueStore : IKeyValueStore
    {
        public T GetValue<T>(string key)
        {
            // default(T) gives 0 for int and null for string when nothing is stored.
            return GetValue(key, default(T));
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            try
            {
                // A missing key gives null, which is replaced by defaultValue. ChangeType then
                // converts, so a stored "5" read as int yields 5. Any failure, in lookup or
                // conversion, returns defaultValue.
                var value = Convert.ChangeType(Registry.GetValue(
                        @"HKEY_CURRENT_USER\Software\Lannera", key, defaultValue) ?? defaultValue, typeof(T));
                return (T)value;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void SetValue<T>(string key, T value)
        {
            // The key is created if it does not exist, and the registry value kind follows value's
            // runtime type.
            Registry.SetValue(
                @"HKEY_CURRENT_USER\Software\Lannera", key, value);
        }
    }
}
