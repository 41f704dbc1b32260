using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// An element that computer vision found on the screen of an application.
    /// </summary>
    internal interface IDriverComputerVisionElement : IDescriptorElement
    {
        /// <summary>True when the element comes from computer vision only, with no driver node behind it.</summary>
        bool IsComputerVisionBased { get; }

        /// <summary>What an element created from this one takes of it.</summary>
        CvElementInfo ToElementInfo();
    }
}
