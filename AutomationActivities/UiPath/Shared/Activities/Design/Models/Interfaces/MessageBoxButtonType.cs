/*
 * Names a message box button as custom or as a standard Yes, No or Cancel.
 */
namespace UiPath.Shared.Activities.Design.Models.Interfaces
{
    internal enum MessageBoxButtonType
    {
        Custom,
        Yes,
        No,
        Cancel
    }
}
