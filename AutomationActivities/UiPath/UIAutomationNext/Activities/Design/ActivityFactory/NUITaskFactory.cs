/*
 * Declares a factory for NUITask activities built on ActivityBaseFactory, tagged for the WebJobs
 * activity filter type.
 */
using System;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityFactory
{
    [ActivityFiltering(ActivityFilterType.WebJobs)]
    public class NUITaskFactory : ActivityBaseFactory<NUITask>
    {
        public NUITaskFactory() : base() { }

        /// <summary>
        /// Hands the optional argument-creation callback, keyed by a string and a Type, unchanged
        /// to the base factory.
        /// </summary>
        public NUITaskFactory(Func<string, Type, object?>? createArgument) : base(createArgument) { }
    }
}
