using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What a search step reports about the search, such as why it could not run.
    /// </summary>
    public class SearchMessage
    {
        public SearchMessageLevel Type { get; set; }

        public TargetSearchSteps SearchStep { get; set; }

        public string Message { get; set; }
    }
}
