/*
 * Typed key-value storage, with an optional default for missing keys.
 */
namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IKeyValueStore
    {
        T GetValue<T>(string key);

        T GetValue<T>(string key, T defaultValue);

        void SetValue<T>(string key, T value);
    }
}
