/*
 * Field attribute pairing a folder string with a PersistenceBaseFolder value; both are set once in
 * the constructor and read-only afterwards.
 */
namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Field)]
internal class PersistenceFolderAttribute : Attribute
{
    public PersistenceFolderAttribute(string folder, PersistenceBaseFolder baseFolder)
    {
        Folder = folder;
        BaseFolder = baseFolder;
    }

    public string Folder { get; }
    public PersistenceBaseFolder BaseFolder { get; }
}
