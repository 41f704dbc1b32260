/*
 * One case: the activity it runs and its case expression as text.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface ICaseModel : IInspectionObject
    {
        IActivityModel Activity { get; }
        string CaseExpression { get; }
    }
}
