namespace UiPath.Shared.Recorder.Localization
{
    /// <summary>
    /// The recorder's strings, read from the embedded RecorderStrings resources.
    /// </summary>
    internal class RecorderStrings
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The base name must match the embedded resource's full name. Otherwise every lookup below
        /// throws MissingManifestResourceException.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("UiPath.Shared.Recorder.Localization.RecorderStrings", typeof(RecorderStrings).Assembly);

        /// <summary>
        /// When null, lookups use the current UI culture.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks its string up on every read, so a change to Culture applies to the
        /// next read. A missing key yields null.
        /// </summary>
        internal static string AnchorElementOutOfView => ResourceManager.GetString("AnchorElementOutOfView", Culture);
        internal static string CustomElementsOutOfView => ResourceManager.GetString("CustomElementsOutOfView", Culture);
        internal static string DeleteAnchor => ResourceManager.GetString("DeleteAnchor", Culture);
        internal static string DeleteTarget => ResourceManager.GetString("DeleteTarget", Culture);
        internal static string DoNotShowAgain => ResourceManager.GetString("DoNotShowAgain", Culture);
        internal static string DoNotShowAgainDescription => ResourceManager.GetString("DoNotShowAgainDescription", Culture);
        internal static string RecorderInteractionModeTooltipTitle => ResourceManager.GetString("RecorderInteractionModeTooltipTitle", Culture);
        internal static string TargetElementOutOfView => ResourceManager.GetString("TargetElementOutOfView", Culture);
        internal static string TimerWindowMessage => ResourceManager.GetString("TimerWindowMessage", Culture);
    }
}
