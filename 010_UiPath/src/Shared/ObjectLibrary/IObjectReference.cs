namespace UiPath.Shared.ObjectLibrary;

internal interface IObjectReference
{
}
