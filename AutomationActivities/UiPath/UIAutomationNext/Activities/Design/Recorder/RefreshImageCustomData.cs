/*
 * Selection custom data pairing a target descriptor, fixed at construction, with a Base64 image
 * string that can be assigned later.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class RefreshImageCustomData : ISelectionCustomData
    {
        public RefreshImageCustomData(ITargetDescriptorElement targetDescriptor)
        {
            TargetDescriptor = targetDescriptor;
        }

        public ITargetDescriptorElement TargetDescriptor { get; }
        public string ImageBase64 { get; set; }
    }
}
