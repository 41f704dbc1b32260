using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Writes the tree of UI elements to a file.
    /// </summary>
    public class ExportUiTree : Activity
    {
        public Target Target { get; set; }
        public InArgument<string> DestinationFile { get; set; }
        /// <summary>
        /// Gives the exported tree as text as well as writing it to DestinationFile.
        /// </summary>
        public OutArgument<string> ExportedString { get; set; }
        public InArgument<string> Filter { get; set; }
        public InArgument<UiTree.ExportFormat> Format { get; set; }
        public InArgument<bool> IncludeScreenshots { get; set; }
        public InArgument<int> OperationTimeoutMS { get; set; }
        /// <summary>
        /// Whether an existing file at DestinationFile may be replaced.
        /// </summary>
        public InArgument<bool> Overwrite { get; set; }
        public InArgument<int> Priority { get; set; }
        public InArgument<UiTree.SelectorStrategy> UiFramework { get; set; }
    }
}
