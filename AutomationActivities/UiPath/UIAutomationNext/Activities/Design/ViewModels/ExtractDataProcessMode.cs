/*
 * Gives the direction of an extract data processing pass: Serialize or Deserialize.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal enum ExtractDataProcessMode
    {
        Serialize,
        Deserialize
    }
}
