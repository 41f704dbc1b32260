namespace UiPath.Semantic.Activities.Models
{
    /// <summary>
    /// The values of a web element's selected flag.
    /// </summary>
    internal static class CellState
    {
        public const int Off = 0;

        public const int On = 1;
    }
}
