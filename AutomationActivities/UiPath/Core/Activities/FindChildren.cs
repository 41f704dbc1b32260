using System.Activities;
using System.Collections.Generic;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the children of a UI element that match a filter.
    /// </summary>
    public class FindChildren : TargetAsyncActivity
    {
        public OutArgument<IEnumerable<UiElement>> Children { get; set; }
        public InArgument<string> Filter { get; set; }
        public InArgument<int> Scope { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
