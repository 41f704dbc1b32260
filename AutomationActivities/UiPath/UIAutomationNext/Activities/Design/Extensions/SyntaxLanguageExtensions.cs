/*
 * Adds the variable preview to a syntax language by registering its adornment manager and tagger
 * providers, and removes the collapsed region quick info provider; a null language is ignored.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using UiPath.UIAutomationNext.Activities.Design.Controls.Adornments;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class SyntaxLanguageExtensions
	{
		public static void RegisterVariablePreview(this ISyntaxLanguage language)
		{
			if (language == null)
			{
				return;
			}

			language.RegisterService(new AdornmentManagerProvider<VariablePreviewAdornmentManager>(typeof(VariablePreviewAdornmentManager)));
			language.RegisterService(new CodeDocumentTaggerProvider<VariablePreviewTagger>(typeof(VariablePreviewTagger)));
			// With this provider removed, collapsed regions no longer show their quick info.
			language.UnregisterService<CollapsedRegionQuickInfoProvider>();
		}
	}
}
