/*
 * Base for analyzable items; each one carries a display name.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface IInspectionObject
    {
        string DisplayName { get; }
    }
}
