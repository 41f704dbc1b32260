using System.Activities;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Where an activity keeps the scope it runs in: the scope argument and identifier, and the
    /// names of the two properties that hold them, which the designer writes.
    /// </summary>
    public class ScopeIdentity
    {
        public InArgument<object> InScope { get; set; }

        public string ScopeIdentifier { get; set; }

        public string InScopePropertyName { get; set; }

        public string ScopeIdentifierPropertyName { get; set; }
    }
}
