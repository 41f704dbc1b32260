/*
 * Designer for selecting an SAP menu item. It only loads its XAML and hands its TargetSelector to
 * the base class, with no SAP framework check.
 */
using UiPath.Core.Activities.SAP;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Controls;
using System.Activities.Presentation.Model;

namespace UiPath.Core.Activities.Design.SAP
{
    public partial class SelectMenuItemDesigner
    {
        public SelectMenuItemDesigner()
        {
            this.InitializeComponent();
        }

        protected override TargetSelectorControl TargetSelectorControl => this.TargetSelector;
    }
}
