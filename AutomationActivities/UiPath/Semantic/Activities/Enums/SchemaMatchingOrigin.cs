/*
 * Where a schema matching came from: none, direct, cached, server or user.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum SchemaMatchingOrigin
    {
        None,
        Direct,
        Cached,
        Server,
        User
    }
}
