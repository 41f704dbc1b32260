namespace UiPath.UIAutomationNext.Logger
{
    internal interface ITaggedLoggerFactory
    {
        ITaggedLogger Create(string tag);
        ITaggedLogger Create<T>();
        ITaggedLogger Create(System.Type type);

        /// <summary>
        /// False, with a null logger, while logging is off.
        /// </summary>
        bool TryCreate(string tag, out ITaggedLogger logger);
    }
}
