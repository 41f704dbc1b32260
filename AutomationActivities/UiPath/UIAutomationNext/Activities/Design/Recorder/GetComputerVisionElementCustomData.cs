/*
 * Holds custom selection data for a computer-vision element: a design-time rectangle fixed at
 * construction and a selection result that callers set afterwards.
 */
using System.Drawing;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class GetComputerVisionElementCustomData : ISelectionCustomData
    {
        public GetComputerVisionElementCustomData(Rectangle designTimeRectangle) => DesignTimeRectangle = designTimeRectangle;

        public Rectangle DesignTimeRectangle { get; }

        public CvElementSelectionResult SelectionResult { get; set; }
    }
}
