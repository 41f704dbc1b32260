// Stand-in for the platform's contract of the UI automation service that the testing activities
// use (outside code); the package's testing service implements it, and the platform hands it to
// them.
namespace UiPath.Platform.UIAutomation
{
    public interface IUIAutomationTestingService
    {
    }
}
