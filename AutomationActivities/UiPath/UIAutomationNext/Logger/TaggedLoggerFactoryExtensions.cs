namespace UiPath.UIAutomationNext.Logger
{
    internal static class TaggedLoggerFactoryExtensions
    {
        /// <summary>
        /// Sets the logger only when one can be created; otherwise it keeps its value.
        /// </summary>
        public static bool TryCreate(this ITaggedLoggerFactory factory, string tag, ref ITaggedLogger logger)
        {
            if (!factory.TryCreate(tag, out var created))
            {
                return false;
            }
            logger = created;
            return true;
        }
    }
}
