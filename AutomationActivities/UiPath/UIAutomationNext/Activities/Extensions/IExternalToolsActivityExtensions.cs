/*
 * Rewrites the keys of a property's MetadataInfoAttribute instances, depending on whether the
 * activity has external tools disabled.
 */
using System.ComponentModel;
using System.Linq;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class IExternalToolsActivityExtensions
    {
        public static void UpdateMetadataInfoAttribute(this IExternalToolsActivity activity, PropertyDescriptor prop)
        {
            if (activity.DisableExternalTools)
            {
                // Only attributes with a null or empty Value are re-keyed; the others keep their
                // keys.
                prop.Attributes.OfType<MetadataInfoAttribute>()
                    .ForEach(a => 
                    { 
                        if (string.IsNullOrEmpty(a.Value))
                        {
                            a.Key = "DisableExternalTools"; 
                        }
                    });
            }
            else
            {
                // Each attribute's key becomes its position in the list: "0", "1", and so on.
                prop.Attributes.OfType<MetadataInfoAttribute>().ForEachWithIndex((a, idx) => a.Key = idx.ToString());
            }
        }

    }
}
