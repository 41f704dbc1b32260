/*
 * Looks up a resource object by key, with the same shape as the WPF FindResource call.
 */
namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IResourceContainer
    {
        object FindResource(object resourceKey);
    }
}
