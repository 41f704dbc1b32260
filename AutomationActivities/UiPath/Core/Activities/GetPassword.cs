using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads a password given in the workflow.
    /// </summary>
    public class GetPassword : Activity<string>
    {
        public InArgument<string> Password { get; set; }
    }
}
