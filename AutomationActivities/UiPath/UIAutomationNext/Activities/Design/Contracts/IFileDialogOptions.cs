/*
 * File dialog settings: a save flag, filter, file name, title and initial directory.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IFileDialogOptions
    {
        bool IsSave { get; }

        string Filter { get; }

        string FileName { get; }

        string Title { get; }

        string InitialDirectory { get; }
    }
}
