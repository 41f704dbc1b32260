/*
 * Target contract adding a read-only NChildInteractionMode to ITargetBase.
 */
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;
internal interface ITargetWithInputMode : ITargetBase, IHasObjectReferences, IHasSyncObjects
{
    NChildInteractionMode InteractionMode { get; }
}
