using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// A scraped word of an application, on the application's node: its region is the word's
    /// region on the screen.
    /// </summary>
    internal class DriverNativeTextElement : IDriverNativeTextElement
    {
        public DriverNativeTextElement(IUiNodeX application, SelectionResultCode selectionResult, WordInfoModel word)
        {
            UiNode = application;
            SelectionResult = selectionResult;
            Word = word;
        }

        public IUiNodeX UiNode { get; }

        public IUiNodeX NodeX => UiNode;

        public SelectionResultCode SelectionResult { get; }

        public WordInfoModel Word { get; }

        public RectangleF Region => Word.AbsoluteRegion;

        public bool Contains(RectangleF toCheck) => Region.Contains(toCheck);
    }
}
