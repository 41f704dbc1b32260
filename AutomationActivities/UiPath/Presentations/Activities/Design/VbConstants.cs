/*
 * Holds the Visual Basic constant names for line feed and carriage return.
 */
namespace UiPath.Presentations.Activities.Design
{
    internal static class VbConstants
    {
        public const string NewLineEscaped = "vbLf";
        public const string CarriageReturnEscaped = "vbCr";
    }
}
