using UiPath.Core.Activities.Design.Editors;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata : DesignerMetadataCore
    {
        /// <summary>
        /// Besides what the base reads of the host, gives the host's object library the editors of
        /// the classic contents: targets, windows, browsers, applications and images.
        /// </summary>
        protected override void OnInitialize(IWorkflowDesignApi api)
        {
            base.OnInitialize(api);
            if (api == null)
            {
                return;
            }

            SelectorLibraryObjectEditorBase<Target>.Register(api);
            ImageLibraryObjectEditor.Register(api);
        }
    }
}
