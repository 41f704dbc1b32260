/*
 * Shortcut overloads of AddActivityDisplayName that pass this assembly's localized DisplayName
 * resource as the second argument, for both plain activities and activities created through a
 * template factory.
 */
using System.Activities.Presentation.Metadata;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Shared.Activities.Design;

namespace UiPath.Core.Activities.Design.Extensions;

internal static class AttributeTableBuilderExtensions
{
    public static void AddActivityDisplayName<T>(this AttributeTableBuilder builder, string activityDisplayName)
        where T : System.Activities.Activity
    {
        builder.AddActivityDisplayName<T>(activityDisplayName, UiPath_Core_Activities_Design.DisplayName);
    }

    /// <summary>
    /// TFactory must be an IActivityTemplateFactory for the same activity type T.
    /// </summary>
    public static void AddActivityDisplayName<T, TFactory>(this AttributeTableBuilder builder, string activityDisplayName)
        where T : System.Activities.Activity
        where TFactory : System.Activities.Presentation.IActivityTemplateFactory<T>
    {
        builder.AddActivityDisplayName<T, TFactory>(activityDisplayName, UiPath_Core_Activities_Design.DisplayName);
    }
}
