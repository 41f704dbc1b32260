namespace UiPath.Driver.Shared
{
    /// <summary>
    /// Represents the partial selector result.
    /// </summary>
    public class PartialSelectorResult
    {
        /// <summary>
        /// Gets the window selector.
        /// </summary>
        public string WindowSelector { get; private set; }

        /// <summary>
        /// Gets the child selector.
        /// </summary>
        public string ChildSelector { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialSelectorResult"/> class.
        /// </summary>
        /// <param name="windowSelector">The window selector.</param>
        /// <param name="childSelector">The child selector.</param>
        public PartialSelectorResult(string windowSelector, string childSelector)
        {
            // Values are stored as given; null or empty selectors are not checked.
            WindowSelector = windowSelector;
            ChildSelector = childSelector;
        }
    }
}
