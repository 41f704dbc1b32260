/*
 * Reads a target preview view model's target model item, and that target's anchors, from the
 * designer ModelItem. GetTargetAnchorModelItem builds on GetTargetModelItem, and both return null
 * when there is no target.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class PortableTargetPreviewVMExtensions
    {
        public static ModelItem GetTargetAnchorModelItem(this IPortableTargetPreviewViewModel vm, int index)
        {
            var targetModelItem = vm.GetTargetModelItem();
            if (targetModelItem == null)
            {
                return null;
            }

            // Only indexes 0 to 2 map to the Anchor0 to Anchor2 properties, and any other index,
            // such as -1 or 3, yields null.
            return index switch
            {
                0 => targetModelItem.Properties["Anchor0"]?.Value,
                1 => targetModelItem.Properties["Anchor1"]?.Value,
                2 => targetModelItem.Properties["Anchor2"]?.Value,
                _ => null
            };
        }

        public static ModelItem GetTargetModelItem(this IPortableTargetPreviewViewModel vm)
        {
            // A null Target returns null before the property named by TargetPropertyName is looked
            // up on ModelItem.
            if (vm.Target == null)
            {
                return null;
            }

            return vm.ModelItem.Properties[vm.TargetPropertyName]?.Value;
        }
    }
}
