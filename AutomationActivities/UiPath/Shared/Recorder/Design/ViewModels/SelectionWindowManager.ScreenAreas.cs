/*
 * Works out screen geometry for placing windows around a selection and manages the cached
 * per-monitor selection windows. GetApplicationArea picks one rectangle for the application on a
 * screen: a combined area's topmost area, else the area overlapping most with the union of active
 * selection highlights, else the area overlapping most with the monitor, else the application's
 * region. GetSnapWindowLocation tries candidate positions beside that area and takes the first
 * that fits on the monitor without covering the selection. Cached selection windows are reused
 * only while screen count, bounds and DPI match; resetting closes and unhooks each one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Activities.Recorder.Design;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal partial class SelectionWindowManager : ISelectionWindowManager
    {
        #region Helpers

        /// <summary>
        /// ConnectTo and Disconnect must attach and detach the same three handlers, or a dropped
        /// view model keeps calling into this manager.
        /// </summary>
        private void ConnectTo(IHighlightControlViewModel viewModel)
        {
            viewModel.SelectedChanged += HighlightControlViewModelSelect;
            viewModel.PropertyChanged += HighlightControlPropertyChanged;
            viewModel.ElementBadgeSizeChanged += HighlightControlElementBadgeSizeChanged;
        }

        private void Disconnect(IHighlightControlViewModel viewModel)
        {
            viewModel.SelectedChanged -= HighlightControlViewModelSelect;
            viewModel.PropertyChanged -= HighlightControlPropertyChanged;
            viewModel.ElementBadgeSizeChanged -= HighlightControlElementBadgeSizeChanged;
        }


        #endregion Helpers

        #region Public Static Methods
        internal static RectangleF GetApplicationArea(SelectionScreenInfo screen)
        {
            var application = screen?.Application;
            if (application is null)
            {
                return RectangleF.Empty;
            }

            // Matches only when the application exposes a non-null CombinedArea; other
            // applications fall straight through to Region.
            if (application is ICombinedAreaDescriptorElement { CombinedArea: { } combinedArea })
            {
                if (combinedArea.TopMostArea != RectangleF.Empty)
                {
                    return combinedArea.TopMostArea;
                }

                var selectionArea = GetSelectionArea(screen);
                if (selectionArea != RectangleF.Empty)
                {
                    // Areas are ranked by overlap with the selection, ties broken by larger area:
                    // A (overlap 50, area 400) and B (overlap 50, area 900) gives B.
                    var appAreasBySelIntersection = combinedArea.Areas
                        .Select(a => (Area: a, Intersection: selectionArea.IntersectionArea(a)))
                        .OrderByDescending(a => a.Intersection)
                        .ThenByDescending(a => a.Area.Area());

                    // On an empty Areas list FirstOrDefault yields a default tuple whose
                    // Intersection is 0, so the > 0 test also covers that case.
                    if (appAreasBySelIntersection.FirstOrDefault() is var app && app.Intersection > 0)
                    {
                        return app.Area;
                    }
                }

                // Reached when the selection is empty or touches no area; ranking here uses
                // monitor overlap only, with no tie-break.
                var appAreasByScreenIntersection = combinedArea.Areas
                    .Select(a => (Area: a, Intersection: screen.PerMonitorAwareBounds.IntersectionArea(a)))
                    .OrderByDescending(a => a.Intersection);
                
                if (appAreasByScreenIntersection.FirstOrDefault() is var screen_app && screen_app.Intersection > 0)
                {
                    return screen_app.Area;
                }
            }
            return application.Region;
        }
        private static RectangleF GetSelectionArea(SelectionScreenInfo screen)
        {
            // Only selection highlights pinned Active count; a null ViewModel leaves highlights
            // null and the result Empty.
            var highlights = screen.ViewModel?.AllHighlights
                .Where(h => h.Type == HighlightType.Selection)
                .OfType<IHighlightControlViewModel>()
                .Where(h => h.PinType == PinType.Active)
                .ToArray();
            // Regions are merged into their bounding box: (0,0,10,10) and (20,20,10,10) give
            // (0,0,30,30).
            return highlights is { Length: > 0 }
                ? highlights.Select(h => h.AbsoluteRegion).Aggregate(RectangleF.Union)
                : RectangleF.Empty;
        }
        private static RectangleF GetSnapWindowLocation(
            RectangleF monitorArea,
            RectangleF appArea,
            Size windowSize,
            RectangleF selectionArea)
        {
            // Candidates are tried in the order they are yielded.
            foreach (var location in GetSnapWindowPossibleLocations(monitorArea, appArea, windowSize))
            {
                var rect = new RectangleF(location, windowSize);

                // The first candidate lying wholly on the monitor and clear of the selection wins;
                // an empty selection skips the overlap test.
                if (monitorArea.Contains(rect) && (selectionArea == RectangleF.Empty || !selectionArea.IntersectsWith(rect)))
                {
                    return rect;
                }
            }

            // With no candidate fitting, the window goes to the monitor's top-left corner even if
            // it covers the selection.
            return new RectangleF(
                monitorArea.Left,
                monitorArea.Top,
                windowSize.Width,
                windowSize.Height);
        }
        private static IEnumerable<PointF> GetSnapWindowPossibleLocations(
            RectangleF monitorArea,
            RectangleF appArea,
            Size windowSize)
        {
            //if the filter window shifts up and down, the selected application(s) rarely move
            var y = Math.Max(monitorArea.Top, Math.Min(appArea.Top, monitorArea.Top + monitorArea.Height - windowSize.Height));
            // y is the app's top clamped so the full window height stays on the monitor: monitor
            // top 0 and height 1080, window 300 high, app top 900 gives max(0, min(900, 780)) =
            // 780. This first candidate sits just left of the app and can start off-monitor, in
            // which case the Contains test rejects it.
            yield return new PointF(appArea.Left - windowSize.Width, y);
            // The app's right edge is clipped to the monitor; the next candidates sit just outside
            // that edge, then just inside it, then at the monitor corner.
            var right = Math.Min(appArea.Right, monitorArea.Right);
            yield return new PointF(right, y);
            yield return new PointF(right - windowSize.Width, y);
            yield return new PointF(monitorArea.X, monitorArea.Y);
        }
        // Work-around for floating point fuzz that happens due to possible use of non-perMonitorV2-aware process(es) (dotnet studio, for example).
        // We set context to PerMonitorV2-aware at the Main, but some default dotnet libraries are still getting incorrect values.
        private static bool IsEqual(float f1, float f2) => Math.Abs(f1 - f2) <= 0.0001f;

        #endregion Public Static Methods

        #region IDomEnabledSelectionDialog: Implementation

        /// <summary>
        /// True only when EnableHelper is set and the mode is not Window; null options give false.
        /// </summary>
        private static bool IsHelperRequired(ISelectionOptions options) => options is not { SelectionMode: SelectionMode.Window } && options is { EnableHelper: true };

        public bool IsHelperRequired() => IsHelperRequired(_selectionOptions);

        private bool CanUseCachedSelectionWindows(IReadOnlyList<IScreenInfo> screenInfos, IFeaturesService featuresService)
        {
            // The cache is static, so it is shared by every manager instance and any mismatch in
            // screen count rejects it.
            if (s_selectionWindowViewModels == null ||
                s_cachedScreenInfos == null ||
                s_cachedScreenInfos.Length != screenInfos.Count)
            {
                return false;
            }

            // The designer decides based on whether the cached windows are web-view based.
            if (!_designer.CanUseCachedSelectionWindows(
                    s_selectionWindowViewModels.FirstOrDefault() is IBaseWebViewSelectionWindowViewModel))
            {
                return false;
            }

            for (var i = 0; i < screenInfos.Count; i++)
            {
                // Screens are compared by index, so identical monitors in a different order still
                // reject the cache; DPI is compared exactly with CompareTo.
                if (screenInfos[i].PerMonitorAwareBounds != s_cachedScreenInfos[i].PerMonitorAwareBounds ||
                    screenInfos[i].SystemAwareBounds != s_cachedScreenInfos[i].SystemAwareBounds ||
                    screenInfos[i].DpiFactor.CompareTo(s_cachedScreenInfos[i].DpiFactor) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        private void ResetSelectionWindowsCache()
        {
            // Each window is unhooked before it closes; clearing the list and nulling the screen
            // infos makes the next CanUseCachedSelectionWindows return false.
            s_selectionWindowViewModels?.ForEach(s =>
            {
                DisconnectFromWindow(s.Window);
                s.Window.Close();
            });
            s_selectionWindowViewModels?.Clear();
            s_cachedScreenInfos = null;
        }

        #endregion IDomEnabledSelectionDialog: Implementation
    }
}
