using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class IEnvironmentServiceExtensions
    {
        /// <summary>
        /// The environment variable is set to a switched-on value: 1, true, yes or on, in any case.
        /// </summary>
        public static bool IsEnabled(this IEnvironmentService environmentService, string name)
        {
            if (environmentService?.TryGet(name, out var value) != true || string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            value = value.Trim();
            return value == "1"
                   || value.Equals("true", StringComparison.OrdinalIgnoreCase)
                   || value.Equals("yes", StringComparison.OrdinalIgnoreCase)
                   || value.Equals("on", StringComparison.OrdinalIgnoreCase);
        }
    }
}
