namespace UiPath.Shared.Activities.Services.Interfaces
{
    /// <summary>
    /// Reads the data that the design host attaches to its objects under a name.
    /// </summary>
    internal interface IAttachedDataService
    {
        bool TryGetAttachedData<TOwner, TData>(TOwner owner, out TData data, string key);
    }
}
