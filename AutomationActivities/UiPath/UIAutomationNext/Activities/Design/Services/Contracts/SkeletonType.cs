namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// Enum defining the available skeletons.
    /// </summary>
    internal enum SkeletonType
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// SelectionHelper skeleton
        /// </summary>
        SelectionHelper,

        /// <summary>
        /// ExtractData skeleton
        /// </summary>
        ExtractData,
        /// <summary>
        /// Toast skeleton, listed after ExtractData so earlier values keep their positions.
        /// </summary>
        Toast
    }
}
