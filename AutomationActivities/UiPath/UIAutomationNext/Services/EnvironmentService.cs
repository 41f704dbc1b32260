using System;
using System.Security;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The process's environment variables.
    /// </summary>
    internal class EnvironmentService : Contracts.IEnvironmentService
    {
        /// <summary>
        /// False when the variable is not set or cannot be read.
        /// </summary>
        public bool TryGet(string name, out string value)
        {
            try
            {
                value = Environment.GetEnvironmentVariable(name);
            }
            catch (Exception e) when (e is ArgumentException or SecurityException)
            {
                value = null;
            }

            return value != null;
        }

        public bool TrySet(string name, string value)
        {
            try
            {
                Environment.SetEnvironmentVariable(name, value);
                return true;
            }
            catch (Exception e) when (e is ArgumentException or SecurityException)
            {
                return false;
            }
        }
    }
}
