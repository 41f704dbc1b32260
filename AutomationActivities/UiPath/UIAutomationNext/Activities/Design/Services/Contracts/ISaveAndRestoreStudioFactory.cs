/*
 * Creates save-and-restore objects asynchronously and gives synchronous access to the last one
 * created.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface ISaveAndRestoreStudioFactory
{
    Task<ISaveAndRestoreStudio> Create();

    ISaveAndRestoreStudio GetLastCreated();
}
