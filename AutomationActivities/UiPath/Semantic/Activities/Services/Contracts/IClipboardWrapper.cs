/*
 * Declares getting and setting the clipboard data object as an untyped object.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IClipboardWrapper
{
    object GetDataObject();
    void SetDataObject(object data);
}
