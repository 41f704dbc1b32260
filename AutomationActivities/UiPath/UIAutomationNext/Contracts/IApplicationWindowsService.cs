using System;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The windows of the application that hosts the activities.
    /// </summary>
    internal interface IApplicationWindowsService
    {
        IntPtr[] GetWindowHandles();

        /// <summary>
        /// Takes the host's windows off the top of the others until the result is disposed.
        /// </summary>
        Task<IDisposable> DisableTopMostAsync();
    }
}
