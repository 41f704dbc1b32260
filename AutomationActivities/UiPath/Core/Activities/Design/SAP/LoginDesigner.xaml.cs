/*
 * Designer for the SAP login activity, with no SAP framework check. It fills the multi-logon box
 * and passes the library actions straight to its target selector.
 */
using System.Activities.Presentation;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Core.Activities.SAP;

namespace UiPath.Core.Activities.Design.SAP
{
    public partial class LoginDesigner
    {
        public LoginDesigner()
        {
            this.InitializeComponent();
            // Fills the combo box with MultiLogonOption values shown under localized names.
            this.cbMultiLogon.SetLocalizedEnumSource<MultiLogonOption>();
        }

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
