using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Interface for script execution
    /// </summary>
    internal interface IScriptExecutor
    {
        /// <summary>
        /// Executes a script found in the execution tab
        /// </summary>
        /// <param name="scriptContent">The content of the script</param>
        /// <param name="timeoutInMilliseconds">The maximum time to allow a script to run. 0 indicates no limit</param>
        /// <typeparam name="T">The return type of the script</typeparam>
        Task<T> ExecuteAsync<T>(string scriptContent, uint timeoutInMilliseconds = 0);
        
        /// <summary>
        /// Unlike ExecuteAsync, Load has no timeout and yields no result; ExecuteAsync's timeout is
        /// a uint, so it cannot be negative.
        /// </summary>
        Task Load(string scriptContent);
    }
}
