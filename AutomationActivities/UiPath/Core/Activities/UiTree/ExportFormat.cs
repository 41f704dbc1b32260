namespace UiPath.Core.Activities.UiTree
{
    /// <summary>
    /// The file format that Export UI Tree writes.
    /// </summary>
    public enum ExportFormat
    {
        Xml,
        Json
    }
}
