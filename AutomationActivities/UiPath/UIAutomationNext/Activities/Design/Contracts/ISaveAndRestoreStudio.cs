/*
 * Async-disposable scope exposing a Studio tab UI node, to be released with await using.
 */
using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface ISaveAndRestoreStudio : IAsyncDisposable
    {
        IUiNodeX StudioTabNode { get; }
    }
}
