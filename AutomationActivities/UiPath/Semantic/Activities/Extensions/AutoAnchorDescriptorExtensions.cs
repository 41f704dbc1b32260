/*
 * Reads whether an optional anchor descriptor is strong, treating a missing descriptor as not
 * strong.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions;

internal static class AutoAnchorDescriptorExtensions
{
    public static bool IsStrongAnchor(this AutoAnchorDescriptor? anchor)
    {
        if (anchor is null)
            return false;
        
        return anchor.IsStrongAnchor;
    }
}
