namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Keeps the objects read from the library, by their reference and content.
    /// </summary>
    internal interface ICacheService
    {
        bool TryGet(string key, out IObjectReference value);

        void Set(string key, IObjectReference value);
    }
}
