// Stand-in for the platform's contract of the UI automation service that the testing activities
// use (outside code); the testing package implements it.
namespace UiPath.Platform.UIAutomation
{
    public interface IUIAutomationTestingService
    {
    }
}
