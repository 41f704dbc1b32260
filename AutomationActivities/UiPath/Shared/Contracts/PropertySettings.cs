using System;

namespace UiPath.Shared.Contracts
{
    /// <summary>
    /// The project settings of the design host, read through the contract that the designers were
    /// registered with.
    /// </summary>
    internal static class PropertySettings
    {
        public const string SettingsFeatureKey = "SettingsV1";

        public static Func<string, DesignerContract> ContractRetriever { get; set; }

        /// <summary>
        /// The setting's value as T; false when the host has no settings, no such key, or a value
        /// that is not a T.
        /// </summary>
        public static bool TryGetSettingsValue<T>(string key, out T value)
        {
            T read = default;
            var found = ContractRetriever?.Invoke(SettingsFeatureKey)
                ?.TryInvoke(c => c.UnSafe().Settings?.TryGetValue(key, out read)) ?? false;
            value = found ? read : default;
            return found;
        }
    }
}
