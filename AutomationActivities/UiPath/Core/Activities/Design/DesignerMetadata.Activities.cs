using System.Activities.DesignViewModels;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Configuration;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata
    {
        /// <summary>
        /// Gives the newer activities of the activity registry their designer, factory, view model
        /// and property attributes; an attribute meant for another studio profile, or for portable
        /// projects only or non-portable ones only, is left out where it does not apply.
        /// </summary>
        private void AddActivityMetadata(AttributeTableBuilder builder)
        {
            var profile = Profile == nameof(StudioProfile.Business) ? StudioProfile.Business : StudioProfile.Normal;
            foreach (var activity in ActivityRegistry.GetActivities())
            {
                if (activity.Designer != null)
                {
                    builder.AddCustomAttributes(activity.Activity, new DesignerAttribute(activity.Designer));
                }

                if (activity.Factory != null)
                {
                    builder.AddCustomAttributes(activity.Activity, new ActivityFactoryAttribute(activity.Factory));
                }

                foreach (var attribute in activity.TypeAttributes)
                {
                    if (Applies(attribute, profile))
                        builder.AddCustomAttributes(activity.Activity, attribute.Attribute);
                }

                foreach (var attribute in activity.PropertyAttributes)
                {
                    if (Applies(attribute, profile))
                        builder.AddCustomAttributes(attribute.Type, attribute.PropertyName, attribute.Attribute);
                }
            }
        }

        private static bool Applies(IAttribute attribute, StudioProfile profile)
        {
            return (attribute.Profile == StudioProfile.Any || attribute.Profile == profile)
                && (attribute.PortableFilter == PortableFilter.None || attribute.PortableFilter == (IsPortableProject ? PortableFilter.IsPortable : PortableFilter.IsNonPortable));
        }
    }
}
