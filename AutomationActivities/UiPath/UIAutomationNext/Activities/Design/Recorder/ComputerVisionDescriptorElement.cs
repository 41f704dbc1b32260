using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// An element that computer vision found on the application's screenshot, on the screen where
    /// it was found.
    /// </summary>
    internal class ComputerVisionDescriptorElement : IDriverComputerVisionElement
    {
        private readonly CvElementInfo _element;

        public ComputerVisionDescriptorElement(CvElementInfo element)
        {
            _element = element;
        }

        public RectangleF Region => _element.AbsoluteRegion;

        public bool IsComputerVisionBased => true;

        public bool Contains(RectangleF toCheck) => Region.Contains(toCheck);

        public CvElementInfo ToElementInfo() => _element;
    }
}
