namespace UiPath.Core.Activities
{
    /// <summary>
    /// What a context-aware anchor hands to its anchor and target providers.
    /// </summary>
    public class Anchor2Data
    {
    }
}
