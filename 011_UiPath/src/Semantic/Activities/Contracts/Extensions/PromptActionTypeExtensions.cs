using System.Runtime.InteropServices;

using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Extensions;

[ComVisible(false)]
internal static class PromptActionTypeExtensions
{
    public static bool RequiresElementId(this PromptActionType action)
    {
        // Note the inversion: these targeted kinds return false, and every other kind, including
        // any added later, returns true.
        return action is not (
            PromptActionType.Click or
            PromptActionType.Write or
            PromptActionType.Focus or
            PromptActionType.Check or
            PromptActionType.Select or
            PromptActionType.Hover);
    }
}
