/*
 * Designer for the ALV tree expand activity, which accepts only SAP WinGui targets. When an
 * element is indicated, UpdateElement treats the node's parent as the tree, stores the node's path
 * within that parent in Path and points the Target selector at the parent.
 */
using System;
using System.Windows.Controls;
using UiPath.Core.Activities.SAP;
using UiPath.Core.Activities.Designers.Contracts;
using UiPath.Core.Activities.Design.Designers.SAP;

namespace UiPath.Core.Activities.Design.SAP
{
    [SapSupportedFramework(SapSupportedFramework.WinGui)]
    internal partial class ExpandALVTreeDesigner : ISAPActivityTargetControl, IUpdateableElementDesigner
    {
        public ExpandALVTreeDesigner()
        {
            this.InitializeComponent();
            this.EnsureSapCheck();
        }


        public BaseTargetControl TargetControl => this.TargetSelector;


        public void UpdateElement(System.Activities.Presentation.Model.ModelItem modelItem, UiPath.Core.UiElement node)
        {
            var target = modelItem.Properties["Target"].Value;
            // Target may hold no value yet, so selector can be null, and every write to it below
            // is null-conditional.
            var selector = target?.Properties.Find("Selector");


            string path;
            UiElement parentWindow;
            try
            {
                parentWindow = node.Parent();
                path = parentWindow.GetNodePath(node);
            }
            catch (Exception ex)
            {
                // Clears the selector before rethrowing so that a failed indicate does not leave
                // the earlier target in place.
                selector?.SetValue(null);
                // An error carrying a UiPath error code keeps its message in a plain Exception;
                // any other error is wrapped in ExpandALVTreeException. Both are traced at Error
                // level before being thrown.
                if (ex.HResult.IsUiPathErrorCode())
                {
                    ex.Trace(System.Diagnostics.TraceEventType.Error);
                    throw new Exception(ex.Message, ex);
                }

                var newEx = new ExpandALVTreeException(ex);
                newEx.Trace(System.Diagnostics.TraceEventType.Error);
                throw newEx;
            }

            modelItem.Properties["Path"].SetValue(System.Activities.InArgument<string>.FromValue(path));
            // The selector is the parent's, not the indicated node's, which matches the parent
            // that Path was computed against.
            selector?.SetValue(System.Activities.InArgument<string>.FromValue(parentWindow.Selector.Text));
        }

        protected override TargetSelectorControl TargetSelectorControl => this.TargetSelector;
    }
}
