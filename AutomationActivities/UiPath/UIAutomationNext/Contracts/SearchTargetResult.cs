using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Represents a successful search for a target.
    /// </summary>
    internal class SearchTargetResult : ISearchTargetResult
    {
        /// <inheritdoc />
        public ITarget Target { get; set; }

        /// <inheritdoc />
        public TargetSearchSteps SearchStep { get; set; }

        /// <inheritdoc />
        public IElementMatch ElementMatch { get; set; }

        /// <inheritdoc />
        public IUiNodeX UiNode { get; set; }
    }
}
