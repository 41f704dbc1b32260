/*
 * Mismatch outcomes whose first two members carry explicit numeric values.
 */
namespace UiPath.UIAutomationNext.Shared.Enums
{
    internal enum MismatchType
    {
        None = 0,
        NotMatched = 1,
        /// <summary>
        /// Implicitly numbered 2, one past NotMatched.
        /// </summary>
        Unavailable
    }
}
