/*
 * Pairs a UI node with its region and a settable selection result code. NodeX returns the same
 * node as UiNode. Contains is true only when the given rectangle lies wholly inside Region, edges
 * included.
 */
using System;
using System.Drawing;

using UiPath.Shared.Recorder;

using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;


namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class DriverDescriptorElement : IDriverDescriptorElement
    {
        public IUiNodeX UiNode { get; }

        public IUiNodeX NodeX => UiNode;

        public RectangleF Region { get; }

        public SelectionResultCode SelectionResult { get; set; }

        public DriverDescriptorElement(IUiNodeX uiNode, RectangleF region)
        {
            UiNode = uiNode ?? throw new ArgumentNullException(nameof(uiNode));
            Region = region;
        }

        public bool Contains(RectangleF toCheck)
        {
            return Region.Contains(toCheck);
        }
    }
}
