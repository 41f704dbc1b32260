/*
 * A project file identified by its path relative to the project.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface IFileModel : IInspectionObject
    {
        string RelativePath { get; }
    }
}
