/*
 * Window exposing metadata as a settable XML string.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IEditMetadataWindow
    {
        string XmlMetadata { get; set; }
    }
}
