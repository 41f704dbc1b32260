namespace UiPath.Shared.ObjectLibrary.Design
{
    /// <summary>
    /// The object library of the design host: the feature that the designers ask for, and what the
    /// host told about the library when it was opened.
    /// </summary>
    internal static class ObjectRepositorySettings
    {
        public const string FeatureKey = "ObjectRepositoryV1";

        public const string FeatureKeyV2 = "ObjectRepositoryV2";

        /// <summary>No source of the library can be written.</summary>
        public static bool IsReadOnly { get; set; }

        /// <summary>The host tells of changes to an object's content.</summary>
        public static bool IsV2 { get; set; }
    }
}
