using System;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The browser debugger attached to one node while the scope lives.
    /// </summary>
    internal interface IBrowserDebuggerScope : IDisposable
    {
        bool IsAttached { get; }

        bool IsBannerVisible { get; }

        Task<bool> AttachAsync(IUiNodeX nodeX, CancellationToken token);
    }
}
