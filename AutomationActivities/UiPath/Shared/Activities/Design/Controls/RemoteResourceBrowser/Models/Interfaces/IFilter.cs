namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces
{
    /// <summary>
    /// A file type filter: a display name and its patterns, as in "*.ext1;*.ext2".
    /// </summary>
    public interface IFilter
    {
        string Name { get; }

        string Value { get; }
    }
}
