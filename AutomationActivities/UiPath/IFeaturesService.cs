namespace UiPath
{
    /// <summary>
    /// Feature switches of the design host that the recorder and the activities read.
    /// </summary>
    internal interface IFeaturesService
    {
        /// <summary>
        /// Hosts the selection helper, editor and overlay in a web view instead of WPF windows.
        /// </summary>
        bool EnableSelectionHelperWebView { get; }
    }
}
