namespace UiPath.Shared.Recorder.Enums
{
    internal enum ElementRenderingType
    {
        /// <summary>
        /// Default is 0, the value of an unset rendering type.
        /// </summary>
        Default = 0,
        Window,
        Message,
        Specified,
        SpecifiedCluster,
    }
}
