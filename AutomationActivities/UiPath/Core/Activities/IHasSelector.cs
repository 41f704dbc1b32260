using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// An object found by a selector.
    /// </summary>
    public interface IHasSelector
    {
        InArgument<string> Selector { get; set; }
    }
}
