/*
 * Designer for the expand tree activity, accepted for SAP WinGui, WebGui and Fiori targets.
 * UpdateElement acts only on web-control nodes outside the SAP subsystem. It climbs from the node
 * to its tree-node container and then to the tree, and stores every path of the tree in Items, the
 * node's path in Item and the tree's selector in Target. Failures are shown in an error window
 * instead of being thrown.
 */
using System;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Designers.Contracts;
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Core.Activities.Design.Extensions;
using UiPath.Core.Activities.Properties;
using UiPath.Core.Activities.SAP;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Controls;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Core.Activities.Design.SAP
{
    [SapSupportedFramework(SapSupportedFramework.WinGui)]
    [SapSupportedFramework(SapSupportedFramework.WebGui)]
    [SapSupportedFramework(SapSupportedFramework.Fiori)]
    public partial class ExpandTreeDesigner : ISAPActivityTargetControl, IUpdateableElementDesigner
    {
        public ExpandTreeDesigner()
        {
            this.InitializeComponent();
            this.EnsureSapCheck();
        }

        public void UpdateElement(System.Activities.Presentation.Model.ModelItem modelItem, UiPath.Core.UiElement node)
        {
            var selector = modelItem.Properties["Target"].Value?.Properties.Find("Selector");

            try
            {
                // An SAP subsystem node, or a non-SAP node that is not a web control, leaves the
                // model unchanged.
                if (!node.IsSapSubsystem())
                {
                    if (node.IsWebCtrlSubsystem())
                    {
                        var tree = node.FindTreeNodeContainer();
                        if (tree == null)
                        {
                            // These message-less exceptions only route to the catch below, which
                            // clears the selector and reports an error.
                            throw new Exception();
                        }

                        var parentTree = tree.FindTreeContainer();
                        if (parentTree == null)
                        {
                            throw new Exception();
                        }

                        var pathToRoot = parentTree.Tree_GetNodePath(tree);
                        // Items gets the whole list of the tree's paths, while Item gets only the
                        // path of the indicated node.
                        var allPaths = parentTree.Tree_GetAllPaths().ToList();
                        modelItem.SetValue("Items", allPaths);
                        modelItem.SetInArgumentValue("Item", pathToRoot);
                        selector?.SetValue(System.Activities.InArgument<string>.FromValue(parentTree.Selector.Text));
                    }
                }
            }
            catch (Exception ex)
            {
                selector?.SetValue(null);
                // An error with a UiPath error code shows its own message; any other error shows
                // the localized ExpandTreeError text.
                TargetSelector.WindowService.Value.ShowError(ex.HResult.IsUiPathErrorCode() ? ex.Message : UiPath_Core_Activities.ExpandTreeError, null);
            }
        }

        public BaseTargetControl TargetControl => this.TargetSelector;

        protected override TargetSelectorControl TargetSelectorControl => this.TargetSelector;
    }
}
