using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads an attribute of a UI element.
    /// </summary>
    public class GetAttribute : ElementActivityWithResult<object>
    {
        public InArgument<string> Attribute { get; set; }
    }
}
