/*
 * Target contract adding a settable IsLoose flag to ITargetBase.
 */
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;

namespace UiPath.UIAutomationNext.Activities;

internal interface ITargetLooseSupport : ITargetBase, IHasObjectReferences, IHasSyncObjects
{
    bool IsLoose { get; set; }
}
