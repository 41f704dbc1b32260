/*
 * Direction of an argument; Unset is zero, so it is the enum's default value.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public enum ArgumentDirection
    {
        Unset = 0,
        In = 1,
        Out = 2,
        InOut = 3,
        Property = 4
    }
}
