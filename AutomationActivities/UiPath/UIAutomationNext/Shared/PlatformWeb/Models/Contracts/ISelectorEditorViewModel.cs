/*
 * Contract for a disposable selector editor that reports which editor kind it is and opens
 * asynchronously, yielding a SelectorEditorResult.
 */
using System;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models.Contracts
{
    internal interface ISelectorEditorViewModel : IDisposable
    {
        SelectorEditorType EditorType { get; }
        Task<SelectorEditorResult> OpenAsync();
    }
}
