using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    internal static class TargetDescriptorElementExtensions
    {
        /// <summary>
        /// Only text read from an area, natively or by computer vision, can be resized: the text is
        /// then read again from the new area.
        /// </summary>
        public static bool SupportsResize(this ITargetDescriptorElement descriptor)
            => descriptor?.Element?.TargetType is TargetType.NativeText or TargetType.ComputerVision;

        extension(IDescriptorElement element)
        {
            /// <summary>
            /// The live node of an application or driver element; null for other elements.
            /// </summary>
            public IUiNodeX UiNodeX => (element as IApplicationDescriptorElement)?.NodeX ?? (element as IDriverDescriptorElement)?.NodeX;
        }
    }
}
