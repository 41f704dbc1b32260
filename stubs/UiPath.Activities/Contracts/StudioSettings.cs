// Stand-in for the settings of a run started from the design host (outside code).
namespace UiPath.Activities.Contracts
{
    public class StudioSettings
    {
        public bool HighlightElements { get; set; }

        public bool? DebugMode { get; set; }
    }
}
