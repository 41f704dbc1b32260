using System.Linq;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class SelectionResultExtensions
    {
        /// <summary>
        /// The indicated main element of a selection; null when the selection holds none.
        /// </summary>
        public static ITargetDescriptorElement GetTargetDescriptorElement(this ISelectionApplicationData applicationData)
        {
            return applicationData?.Elements?.FirstOrDefault(e => e.Type == ElementType.Target)?.Element as ITargetDescriptorElement;
        }
    }
}
