/*
 * Provides six object-library editors built on SelectorLibraryObjectEditorBase, one each for a
 * target element, a partial target, an attached window, an attached browser, an opened browser and
 * an opened application. Each editor gives a content name key, a localized display name and
 * description, and the serialization info for its reference type. The partial-target editor also
 * declares that it needs a Screen parent. It finds that parent for editing and wraps the target in
 * a temporary window scope built from the parent's selector, so the target is edited in context.
 */
using System;
using System.Threading.Tasks;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Platform.ObjectLibrary;
using UiPath.Studio.Activities.Api.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;

namespace UiPath.Core.Activities.Design.Editors
{
    /// <summary>
    /// Content name "TargetAnchorable" is one of the parent contents the partial-target editor
    /// accepts.
    /// </summary>
    internal class TargetLibraryObjectEditor : SelectorLibraryObjectEditorBase<Target>
    {
        public TargetLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "TargetAnchorable";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameTarget;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionTarget;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return Target.SerializationInfo;
        }
    }

    internal class PartialTargetLibraryObjectEditor : SelectorLibraryObjectEditorBase<Target>
    {
        public PartialTargetLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "PartialTarget";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNamePartialTarget;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionPartialTarget;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            // "Screen" selects the window reference format. "Element", any other value and null
            // all fall back to the Target format.
            switch (type)
            {
                case "Screen":
                    return Core.Activities.ScopeActivities.TargetWindowReference.SerializationInfo;
                case "Element":
                default:
                    return Target.SerializationInfo;
            }
        }
        
        /// <summary>
        /// Keeps the base setup and adds a parent check. The registered callback requires object
        /// type "Screen" and lists the content names of the other editors in this file, except the
        /// partial target itself.
        /// </summary>
        protected override void SetV2Data(IContentDescription content)
        {
            base.SetV2Data(content);
            content.NeedsParentValidation = true;
            content.RegisterParentValidation(rest =>
            {
                rest.ObjectType = "Screen";
                rest.RequiredContent = new[] {"TargetAnchorable", "TargetApplication", "TargetWindow", "TargetBrowser", "OpenTargetBrowser"};
            });
        }

        protected override System.Activities.Presentation.Model.ModelItem GetTargetModelItem(IObjectReference targetRef, IObjectReference parentRef)
        {
            // Falls back to the base behavior when the parent exposes no selector or the target is
            // not a Target.
            if (parentRef is not IHasSelector parent || targetRef is not Target target)
            {
                return base.GetTargetModelItem(targetRef, parentRef);
            }
            // Builds a temporary activity tree in which a WindowScope with the parent's selector
            // holds a Click whose Target is this target. It loads the tree into a new
            // ModelTreeManager with a fresh EditingContext, so the returned model item has the
            // window scope above it.
            var windowScope = new WindowScope()
            {
                Selector = parent.Selector,
            };
            var click = new Click();
            ((TargetAsyncActivity)click).Target = target;
            windowScope.Add(click);
            var wm = new System.Activities.Presentation.Model.ModelTreeManager(new System.Activities.Presentation.EditingContext());
            wm.Load(windowScope);
            return wm.GetModelItem(target, true);
        }

        protected override Task<LibraryObject> GetEditParent(LibraryObject obj)
        {
            // The edit parent is the first ancestor of type "Screen", looked up with the base
            // editor's cancellation token.
            return _libraryService.GetFirstParent(obj, "Screen", Cancellation);
        }
    }

    /// <summary>
    /// Edits attached-window references under content name "TargetWindow".
    /// </summary>
    internal class AttachWindowLibraryObjectEditor : SelectorLibraryObjectEditorBase<Core.Activities.ScopeActivities.TargetWindowReference>
    {
        public AttachWindowLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "TargetWindow";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameWindow;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionWindow;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return Core.Activities.ScopeActivities.TargetWindowReference.SerializationInfo;
        }
    }

    /// <summary>
    /// Edits attached-browser references under content name "TargetBrowser".
    /// </summary>
    internal class AttachBrowserLibraryObjectEditor : SelectorLibraryObjectEditorBase<Core.Activities.ScopeActivities.TargetBrowserReference>
    {
        public AttachBrowserLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "TargetBrowser";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameBrowser;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionBrowser;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return Core.Activities.ScopeActivities.TargetBrowserReference.SerializationInfo;
        }
    }

    /// <summary>
    /// Edits opened-browser references under content name "OpenTargetBrowser".
    /// </summary>
    internal class OpenBrowserLibraryObjectEditor : SelectorLibraryObjectEditorBase<Core.Activities.ScopeActivities.OpenBrowserReference>
    {
        public OpenBrowserLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "OpenTargetBrowser";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameOpenBrowser;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionOpenBrowser;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return Core.Activities.ScopeActivities.OpenBrowserReference.SerializationInfo;
        }
    }

    /// <summary>
    /// Edits opened-application references under content name "TargetApplication".
    /// </summary>
    internal class OpenApplicationLibraryObjectEditor : SelectorLibraryObjectEditorBase<Core.Activities.ScopeActivities.TargetAppReference>
    {
        public OpenApplicationLibraryObjectEditor(IDesignLibraryService library, Func<Action, Task> invokeUI = null)
            : base(library, invokeUI)
        {
        }

        public override string ContentName => "TargetApplication";

        public override string ContentDisplayName => UiPath_Core_Activities_Design.ObjectContentDisplayNameApplication;

        public override string Description => UiPath_Core_Activities_Design.ObjectContentDescriptionApplication;

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            return Core.Activities.ScopeActivities.TargetAppReference.SerializationInfo;
        }
    }
}
