// Stand-in for the design host's description of itself (outside code), read through the workflow
// designer's contract.
namespace UiPath.Activities.Contracts
{
    public class WorkflowDesignerInfo
    {
        /// <summary>
        /// The host's theme name ("Dark", "Light", ...), or null when the host does not say.
        /// </summary>
        public string CurrentTheme { get; set; }
    }
}
