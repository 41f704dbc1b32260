using System;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// An option of an element's highlight while the selection is idle, offered or picked; a handler
/// cancels to refuse it.
/// </summary>
internal class OptionSelectedEventArgs : EventArgs
{
    public OptionSelectedEventArgs(HighlightOptionType option, IElementInfo element)
    {
        Option = option;
        Element = element;
    }

    public HighlightOptionType Option { get; }

    public IElementInfo Element { get; }

    public bool Cancel { get; set; }
}
