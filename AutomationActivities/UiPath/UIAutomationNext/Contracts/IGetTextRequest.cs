using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A request to read the text of a node, with the methods that may read it.
    /// </summary>
    internal interface IGetTextRequest
    {
        IUiNodeX NodeX { get; }

        int Timeout { get; }

        /// <summary>
        /// Tells which read text is acceptable.
        /// </summary>
        Func<string, bool> TextFilteringFunc { get; }

        bool IsEnabled(GetTextMethod method);
    }
}
