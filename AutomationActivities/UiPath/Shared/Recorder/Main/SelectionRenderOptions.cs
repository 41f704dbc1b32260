namespace UiPath.Shared.Recorder.Main
{
    /// <summary>
    /// How the selection overlay is drawn.
    /// </summary>
    internal class SelectionRenderOptions
    {
        /// <summary>
        /// Keeps the dimmed drawing surface over the given applications.
        /// </summary>
        public bool EnableOverlay { get; set; } = true;

        /// <summary>
        /// Dims the screen outside a region while it is dragged.
        /// </summary>
        public bool EnableRegionSelectionOverlay { get; set; } = true;
    }
}
