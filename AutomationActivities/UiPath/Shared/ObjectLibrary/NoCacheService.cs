namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Keeps nothing, so that every read goes to the library: the design-time library changes while
    /// it is edited.
    /// </summary>
    internal class NoCacheService : ICacheService
    {
        public static NoCacheService Instance { get; } = new NoCacheService();

        public bool TryGet(string key, out IObjectReference value)
        {
            value = null;
            return false;
        }

        public void Set(string key, IObjectReference value)
        {
        }
    }
}
