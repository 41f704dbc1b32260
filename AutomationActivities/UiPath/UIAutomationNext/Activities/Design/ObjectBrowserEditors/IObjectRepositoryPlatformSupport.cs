/*
 * Declares what a UI platform must supply to the object repository designer, split between target
 * applications and the anchorable targets within them. For each kind, the platform reports its
 * supported features as flags and offers indicate, show-editor and highlight operations. These
 * operations take the object's reference plus its parent's reference and return a designer result.
 * Extract data and XML editing have their own editor entry points. Two getters return recorder and
 * element-capture factories as Func<object>, so callers must cast what the factories produce.
 */
using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;

using Shared = UiPath.Shared;

/// <summary>
/// Interface to be implemented by both platforms.
/// </summary>
internal interface IObjectRepositoryPlatformSupport
{
    ObjectRepositoryPlatformFeatures TargetAppFeatures { get; }

    Task<ObjectRepositoryDesignerResult> IndicateTargetAppAsync();

    Task<ObjectRepositoryDesignerResult> ShowEditorTargetAppAsync(IObjectReference targetRef, IObjectReference parentRef);

    /// <summary>
    /// The token defaults to CancellationToken.None, so a highlight runs to its end unless a caller
    /// passes a token it can cancel.
    /// </summary>
    Task HighlightTargetAppAsync(IObjectReference targetRef, IObjectReference parentRef, CancellationToken token = default);
    /// <summary>
    /// Only the library service and the two references are required; source, edit mode and activity
    /// type default to null, false and null.
    /// </summary>
    Task<ObjectRepositoryDesignerResult> ShowEditorExtractDataAsync(
            Shared.ObjectLibrary.Services.IDesignLibraryService libraryService,
            IObjectReference targetRef,
            IObjectReference parentRef,
            LibraryObject source = null,
            bool editMode = false,
            SelectionActivityType? activityType = null);

    Task<ObjectRepositoryDesignerResult> ShowXMLEditorAsync(
        string value);

    ObjectRepositoryPlatformFeatures TargetAnchorableFeatures { get; }

    Task<ObjectRepositoryDesignerResult> IndicateTargetAnchorableAsync(Shared.ObjectLibrary.Services.IDesignLibraryService libraryService, ObjectRepositoryScreenData screenData, bool isSemantic);
    /// <summary>
    /// When given, editWithSelectorEditor turns the target reference, the parent reference and a
    /// variables provider into a selector string argument; it defaults to null, as does edit mode
    /// to false.
    /// </summary>
    Task<ObjectRepositoryDesignerResult> ShowEditorTargetAnchorableAsync(
            IObjectReference objectReference,
            IObjectReference parentRef,
            bool editMode = false,
            Func<IObjectReference, IObjectReference, IVariablesProvider, InArgument<string>> editWithSelectorEditor = null,
            bool isSemantic = false);

    Task HighlightTargetAnchorableAsync(IObjectReference targetRef, IObjectReference parentRef, CancellationToken token = default);

    Func<object> GetObjectRecorderFactory();
    Func<object> GetAutoCaptureElementsFactory();
}

[Flags]
internal enum ObjectRepositoryPlatformFeatures
{
    /// <summary>
    /// Indicate is 0 and carries no bit, so HasFlag(Indicate) is true for every value. A set with
    /// only Indicate is 0, while Edit | Highlight is 3.
    /// </summary>
    Indicate = 0,
    Edit = 1,
    Highlight = 1 << 1,
}
