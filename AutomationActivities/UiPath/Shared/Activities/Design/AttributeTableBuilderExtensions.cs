using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;

namespace UiPath.Shared.Activities.Design
{
    /// <summary>
    /// Names an activity, and the factory that puts it in the toolbox, for the designer; the label
    /// of its DisplayName property is given too.
    /// </summary>
    public static class AttributeTableBuilderExtensions
    {
        public static void AddActivityDisplayName<T>(this AttributeTableBuilder builder, string activityDisplayName, string displayNameLabel)
            where T : Activity
        {
            builder.AddCustomAttributes(typeof(T), new DisplayNameAttribute(activityDisplayName));
            builder.AddCustomAttributes(typeof(T), nameof(Activity.DisplayName), new DisplayNameAttribute(displayNameLabel));
        }

        public static void AddActivityDisplayName<T, TFactory>(this AttributeTableBuilder builder, string activityDisplayName, string displayNameLabel)
            where T : Activity
            where TFactory : IActivityTemplateFactory<T>
        {
            builder.AddActivityDisplayName<T>(activityDisplayName, displayNameLabel);
            builder.AddCustomAttributes(typeof(TFactory), new DisplayNameAttribute(activityDisplayName));
        }
    }
}
