// Stand-in for the design host's registry of the workflow designer's contract (outside code): the
// host puts its contract here when a designer opens; without a host it stays empty.
namespace UiPath.Activities.Contracts
{
    public class WorkflowDesignerContractRegistry
    {
        /// <summary>
        /// The registered contract, or null before (or without) a design host.
        /// </summary>
        public static WorkflowDesignerContractRegistry Instance { get; set; }

        /// <summary>
        /// What the host tells about itself, such as its current theme.
        /// </summary>
        public WorkflowDesignerInfo Info { get; set; }
    }
}
