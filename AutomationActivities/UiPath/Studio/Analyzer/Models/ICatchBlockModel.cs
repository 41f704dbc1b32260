/*
 * One catch block: its handler activity and the name of the exception type it catches.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface ICatchBlockModel : IInspectionObject
    {
        IActivityModel Activity { get; }
        string ExceptionType { get; }
    }
}
