using System.Collections.Generic;
using UiPath.Shared.Text;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// An element that computer vision found, with the words next to it that can anchor it.
    /// </summary>
    internal interface IAnchorRelation
    {
        CoreElementData Target { get; }

        IReadOnlyCollection<IWordInfo> Anchors { get; }
    }
}
