using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Activities.Recorder.Design
{
    /// <summary>
    /// An application whose screen area is made of several areas, such as a main window with its
    /// pop-ups.
    /// </summary>
    internal interface ICombinedAreaDescriptorElement : IDescriptorElement
    {
        CombinedArea CombinedArea { get; }
    }
}
