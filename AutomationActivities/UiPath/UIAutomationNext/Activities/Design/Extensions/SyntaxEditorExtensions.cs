/*
 * Makes cut, copy and drag from a SyntaxEditor carry HTML instead of RTF; a null editor is
 * ignored.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class SyntaxEditorExtensions
	{
		public static void SetCopySettings(this SyntaxEditor syntaxEditor)
		{
			if (syntaxEditor == null)
			{
				return;
			}

			syntaxEditor.CanCutCopyDragWithRtf = false;
			syntaxEditor.CanCutCopyDragWithHtml = true;
		}
	}
}
