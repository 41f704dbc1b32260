/*
 * Designer for reading the SAP status bar, accepted for WinGui and WebGui targets. Fiori elements
 * are rejected when indicated, and the library actions go straight to the target selector.
 */
using System.Threading.Tasks;
using UiPath.Core.Activities.SAP;
using UiPath.Core.Activities.Designers.Contracts;
using UiPath.Core.Activities.Design.Designers.SAP;

namespace UiPath.Core.Activities.Design.SAP
{
    [SapSupportedFramework(SapSupportedFramework.WinGui)]
    [SapSupportedFramework(SapSupportedFramework.WebGui)]
    public partial class ReadStatusbarDesigner : ISAPActivityTargetControl
    {
        public ReadStatusbarDesigner()
        {
            this.InitializeComponent();
            this.EnsureSapCheck();
        }

        /// <summary>
        /// The SAP check reads this control to attach its indicate handler.
        /// </summary>
        public BaseTargetControl TargetControl => this.TargetSelector;

        public Task RefreshLibraryContent()
        {
            return TargetSelector.RefreshLibraryContent();
        }

        public Task AddToLibrary()
        {
            return TargetSelector.AddToLibrary();
        }

        public Task UnlinkFromLibrary()
        {
            return TargetSelector.UnlinkFromLibrary();
        }
    }
}
