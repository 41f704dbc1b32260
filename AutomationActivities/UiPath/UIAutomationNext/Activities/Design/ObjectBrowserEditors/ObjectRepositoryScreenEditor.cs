/*
 * Object-repository editor for screen entries, built on TargetAppEditor. It names its content
 * "ObjectRepositoryScreenData" and registers itself through the base Register with a factory that
 * creates a new editor each time. When deserializing, it maps the type name "Screen" to the screen
 * data's serialization info and defers any other type to the base class.
 */
using System.Activities;
using System.Windows;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors
{
    internal class ObjectRepositoryScreenEditor : TargetAppEditor
    {
        public override string ContentName => "ObjectRepositoryScreenData";

        public ObjectRepositoryScreenEditor(IDesignLibraryService library)
            : base(library)
        {
        }

        public static void Register(object apiObj)
        {
            // The factory wraps the received argument in a new DesignLibraryService, so each
            // editor it creates gets its own library service.
            Register(apiObj, c => new ObjectRepositoryScreenEditor(new DesignLibraryService(c)));
        }

        protected override SerializationInfo GetSerializationInfo(string type)
        {
            // Only an exact, case-sensitive "Screen" matches; every other name, including null,
            // goes to the base class.
            if (type == "Screen")
                return ObjectRepositoryScreenData.SerializationInfo;
            return base.GetSerializationInfo(type);
        }
    }
}
