/*
 * Common shape of every highlight: the element, three region rectangles (absolute, plain and
 * screen), type, visibility, enabled state and colours. Mouse handling and opacity come from
 * ISelectionControlViewModel.
 */
using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightBaseViewModel : ISelectionControlViewModel, UiPath.Shared.Activities.Design.ViewModels.Contracts.IBaseViewModel
{
    IDescriptorElement Element { get; }

    /// <summary>
    /// Of the three regions, only this one is read-only.
    /// </summary>
    RectangleF AbsoluteRegion { get; }

    RectangleF Region { get; set; }

    RectangleF ScreenRegion { get; set; }

    HighlightType Type { get; }

    bool IsVisible { get; set; }

    bool IsEnabled { get; set; }

    Color FillColor { get; }

    Color Color { get; }
}
