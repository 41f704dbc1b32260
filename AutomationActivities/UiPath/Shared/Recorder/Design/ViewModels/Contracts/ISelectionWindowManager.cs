using System.Drawing;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

/// <summary>
/// Coordinator of the overlay. It combines selection interaction, progress, selection callback,
/// message callback and highlight listing in one contract.
/// </summary>
internal interface ISelectionWindowManager: ISelectionInteraction, IProgressCallback, ISelectionCallback, IShowMessageCallback, ISelectionHighlights
{
    event EventHandler<MouseMoveEventArgs> MouseMove;

    event EventHandler<MouseInputEventArgs> MouseClick;

    event EventHandler<IRegionInfo> RegionSelected;

    event EventHandler<RegionSelectionChangedEventArgs> RegionSelectionChanged;

    event HighlightControlEventHandler HighlightSelectedChanged;

    event HighlightControlEventHandler HighlightDeleted;

    event HighlightControlEventHandler HighlightRenderingTypeChanged;

    event EventHandler <HighlightResizingEventArgs> HighlightResizing;
    
    event EventHandler <HighlightResizingEventArgs> HighlightResized;

    event EventHandler DeniedWindowHandlesUpdated;

    ISelectionOptions SelectionOptions { get; set; }

    /// <summary>
    /// One overload takes a raw window handle and the other an IWindow, each with the same
    /// behaviours flags.
    /// </summary>
    void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours);

    void RegisterWindow(IWindow window, WindowBehaviours behaviours);

    /// <summary>
    /// snapWindows defaults to true when omitted.
    /// </summary>
    bool AddApplicationRegion(IDescriptorElement application, bool snapWindows = true);

    bool RemoveApplicationRegion(IDescriptorElement application);

    bool UpdateApplicationRegion(IDescriptorElement application);

    /// <summary>
    /// HideApplications pairs with RestoreApplications, just as HideHighlights pairs with
    /// RestoreHighlights.
    /// </summary>
    void HideApplications();

    void RestoreApplications();

    void HideHighlights();

    void RestoreHighlights();

    void HideActionPicker();

    /// <summary>
    /// Overload for one application. The parameterless overload below takes no application.
    /// </summary>
    Task<string> GetSelectionSnapshot(IDescriptorElement application); 
    
    Task<string> GetSelectionSnapshot();

    Task CloseAsync();

    void ProcessHoverHighlight(IHighlightControlViewModel viewModel);

    /// <summary>
    /// Add to <see cref="AllHighlights"/>
    /// </summary>
    /// <param name="viewModel"></param>
    void Add(IHighlightBaseViewModel viewModel);

    /// <summary>
    /// Remove from <see cref="AllHighlights"/>
    /// </summary>
    /// <param name="viewModel"></param>
    bool Remove(IHighlightBaseViewModel viewModel);

    /// <summary>
    /// Remove from <see cref="HighlightControls"/>
    /// </summary>
    /// <param name="elements"></param>
    int Remove(IEnumerable<IDescriptorElement> elements);

    /// <summary>
    /// The predicate receives each descriptor element and decides which custom elements are
    /// removed.
    /// </summary>
    void RemoveCustomElements(Func<IDescriptorElement, bool> predicate);

    /// <summary>
    /// Updates the isVisible and has out of view arrow state for all elements
    /// In addition to that it is also responsible for when to show/hide the current
    /// selection window or the opposing window that is linked with the current element
    /// </summary>
    /// <returns></returns>
    Task CheckOutOfViewElementsAsync();

    void EnsureHelperDoesNotHideSelection();

    /// <summary>
    /// overlapFactor defaults to 0.8 when omitted. The other overload looks the highlight up by
    /// element instead.
    /// </summary>
    IHighlightControlViewModel GetHighlight(RectangleF region, double overlapFactor = 0.8);

    IHighlightControlViewModel GetHighlight(IDescriptorElement element);
    
    /// <summary>
    /// Paired with EndProgressCallback, which takes no application.
    /// </summary>
    void StartProgressCallback(IDescriptorElement application);

    void EndProgressCallback();

    /// <summary>
    /// The state is set and read through methods rather than a property.
    /// </summary>
    void SetSelectionState(SelectionState state);

    SelectionState GetSelectionState();

    ModifierKeys GetKeyboardModifiers();

    /// <summary>
    /// Unlike IWindowBuilder.CreateTimerWindow, this takes no target screen.
    /// </summary>
    ITimerWindowViewModel ShowTimerWindow(TimeSpan timeout, string message);

    void Reset();
}
