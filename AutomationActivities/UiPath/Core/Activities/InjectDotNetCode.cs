using System.Activities;
using System.Collections.Generic;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs a method of an assembly inside the process of a UI element.
    /// </summary>
    public class InjectDotNetCode : TargetAsyncActivity
    {
        public InArgument<string> AssemblyPath { get; set; }
        public InArgument<string> TypeName { get; set; }
        public InArgument<string> MethodName { get; set; }
        public Dictionary<string,Argument> Arguments { get; set; }
        public OutArgument<object> Result { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
