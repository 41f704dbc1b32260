using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// A word that native text scraping found in an application; a target made of it is a native
    /// text target.
    /// </summary>
    internal interface IDriverNativeTextElement : IDriverDescriptorElement
    {
        WordInfoModel Word { get; }
    }
}
