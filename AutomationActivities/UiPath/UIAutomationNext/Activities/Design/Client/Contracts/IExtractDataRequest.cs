/*
 * Input to IUIAutomationClient.ExtractDataAsync: the configurations, target application, dialog
 * texts, UI flags, extraction content and an owner handle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Contracts
{
    public interface IExtractDataRequest
    {
        IEnumerable<IExtractDataConfiguration> Configs { get; }

        TargetAppDto TargetApp { get; }

        string ConfirmationDialogMessage { get; }

        string InvalidTargetMessage { get; }

        bool IsAutoFullTableExtraction { get; }

        bool ReverseSaveCloseButtons { get; }

        bool UseApolloTheme { get; }

        /// <summary>
        /// Delegate that takes two UI nodes, the target app and a token, and returns configurations
        /// asynchronously.
        /// </summary>
        Func<UiPath.UIAutomationNext.Contracts.IUiNodeX, TargetAppDto, UiPath.UIAutomationNext.Contracts.IUiNodeX, CancellationToken, Task<IEnumerable<IExtractDataConfiguration>>> GetConfigsAsync { get; }

        string ExtractionContent { get; }

        nint Owner { get; }
    }
}
