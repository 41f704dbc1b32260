/*
 * View model of the selection window. It holds the input-handler window, the highlights, the
 * region-selection and offset-point view models, and the drawing surface and cursor state.
 * AllHighlights is a read-only sequence that Add and the two Remove overloads change. The title,
 * size and drawing area are settable, while Area is read-only.
 */
using System.Collections.Generic;
using System.Drawing;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ISelectionWindowViewModel: IBaseViewModel
{
    IInputHandlerWindow Window { get; set; }

    string WindowTitle { get; set; }

    IEnumerable<IHighlightBaseViewModel> AllHighlights { get; } 

    IRegionSelectionViewModel RegionSelection { get; }

    IOffsetPointViewModel OffsetPoint { get; }

    SizeF Size { get; set; }

    RectangleF Area { get; }

    CombinedArea DrawingArea { get; set; }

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
    /// Remove from <see cref="AllHighlights"/>
    /// </summary>
    /// <param name="element"></param>
    bool Remove(IDescriptorElement element);

    /// <summary>
    /// Takes a predicate rather than a single highlight, so one call can address a group. For
    /// example, a filter of h =&gt; h.Type == HighlightType.Custom would target every custom
    /// highlight.
    /// </summary>
    void Hide(Func<IHighlightBaseViewModel, bool> filter);

    void Show(Func<IHighlightBaseViewModel, bool> filter);

    void Disable(Func<IHighlightBaseViewModel, bool> filter);

    void Enable(Func<IHighlightBaseViewModel, bool> filter);

    /// <summary>
    /// Alongside these three calls, IsDrawingSurfaceVisible is also settable.
    /// </summary>
    void HideDrawingSurface();

    void ShowDrawingSurface();

    void ResetDrawingSurface();

    void Reset();

    /// <summary>
    /// Takes a SelectionMode, while RegionSelectionCursor holds a WPF Cursor directly.
    /// </summary>
    void UpdateCursor(SelectionMode selectionMode);

    bool IsDrawingSurfaceVisible { get; set; }

    bool IsRegionSelectionOverlayEnabled { get; set; }

    System.Windows.Input.Cursor RegionSelectionCursor { get; set; }
}
