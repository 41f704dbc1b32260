/*
 * If/else activity exposing the activities of its then and else branches.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface IIfElseModel : IActivityModel
    {
        IActivityModel ThenBlock { get; }
        IActivityModel ElseBlock { get; }
    }
}
