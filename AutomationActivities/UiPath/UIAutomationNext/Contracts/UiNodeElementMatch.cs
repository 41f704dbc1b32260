using System.Drawing;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <inheritdoc cref="ElementMatch" />
    /// <summary>
    /// An <see cref="IUiNodeElementMatch"/> implementation that contains UINodeX information
    /// </summary>
    internal class UiNodeElementMatch : ElementMatch, IUiNodeElementMatch
    {
        /// <summary>
        /// Score defaults to 1 when the caller gives no score; Priority is fixed at 1.0 whatever
        /// the score.
        /// </summary>
        public UiNodeElementMatch(IUiNodeX uiNode, Rectangle region, double score = 1) : base(region, score) =>
            Node = uiNode;

        ///<inheritdoc />
        public IUiNodeX Node { get; }

        /// <inheritdoc />
        public int Id { get; init; }

        /// <inheritdoc />
        public int ParentId { get; init; }

        /// <inheritdoc />
        public override double Priority => 1.0;
    }
}
