/*
 * Shows custom dialogs and message boxes asynchronously. It is initialized with the workflow
 * design API, IsAvailable can be checked before use, and the caller chooses the dialog result
 * type.
 */
using System.Windows;

using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IPortableDialogService
{
    bool IsAvailable { get; }
    void Initialize(IWorkflowDesignApi workflowDesignApi);
    Task<TResult> ShowDialog<TResult>(CustomDialog dialog);

    Task<MessageBoxResult> ShowMessageBox(IMessageSettings settings);
}
