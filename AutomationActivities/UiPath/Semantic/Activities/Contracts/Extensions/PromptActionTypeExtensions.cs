using System.Runtime.InteropServices;

using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Extensions;

[ComVisible(false)]
internal static class PromptActionTypeExtensions
{
    public static bool RequiresElementId(this PromptActionType action)
    {
        // These targeted kinds return true, and every other kind, including
        // any added later, returns false.
        return action is (
            PromptActionType.Click or
            PromptActionType.Write or
            PromptActionType.Focus or
            PromptActionType.Check or
            PromptActionType.Select or
            PromptActionType.Hover);
    }
}
