/*
 * A descriptor element that also exposes the UI element it refers to.
 */
using UiPath.Shared.Recorder;

namespace UiPath.Core.Activities.Design.Services.Selection
{
    internal interface IUIADescriptorElement : IDescriptorElement
    {
        IUiElement UiElement { get; }
    }
}
