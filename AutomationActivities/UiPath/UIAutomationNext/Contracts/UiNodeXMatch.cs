namespace UiPath.UIAutomationNext.Contracts
{
    /// <inheritdoc />
    /// <summary>
    /// An <see cref="IUiNodeXMatch"/> implementation.
    /// </summary>
    internal class UiNodeXMatch : IUiNodeXMatch
    {
        /// <summary>
        /// Instantiates a new <see cref="UiNodeXMatch"/>
        /// </summary>
        /// <param name="nodeX">The UiNode match.</param>
        /// <param name="score">The UiNode match score.</param>
        public UiNodeXMatch(IUiNodeX nodeX, double score)
        {
            // The score is stored as given with no range check, and the node may be null.
            NodeX = nodeX;
            Score = score;
        }

        /// <inheritdoc />
        public IUiNodeX NodeX { get; }

        /// <inheritdoc />
        public double Score { get; }
    }
}
