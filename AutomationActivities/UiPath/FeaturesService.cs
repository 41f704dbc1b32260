using UiPath.UIAutomationNext;

namespace UiPath
{
    /// <summary>
    /// The design host's feature switches, as the package keeps them.
    /// </summary>
    internal class FeaturesService : IFeaturesService
    {
        public bool EnableSelectionHelperWebView => Features.EnableSelectionHelperWebView;
    }
}
