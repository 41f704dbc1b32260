using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Blocks the keyboard and mouse while its body runs.
    /// </summary>
    public class BlockUserInput : ScopeActivity
    {
    }
}
