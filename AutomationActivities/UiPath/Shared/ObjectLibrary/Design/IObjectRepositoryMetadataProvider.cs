namespace UiPath.Shared.ObjectLibrary.Design
{
    /// <summary>
    /// Tells how the objects of one type are written to the library and read back.
    /// </summary>
    internal interface IObjectRepositoryMetadataProvider
    {
        SerializationInfo SerializationInfo { get; }
    }
}
