// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CollapsedRegionQuickInfoProvider of the third-party syntax editor: the language service that shows the text of a collapsed region on hover.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class CollapsedRegionQuickInfoProvider
    {
    }
}
