/*
 * Creates NGetAttribute activities through the base factory, passing on the callback that builds
 * arguments from a string and type.
 */
using System;
using UiPath.UIAutomationNext.Activities.Design.ActivityFactory;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class NGetAttributeFactory : ActivityBaseFactory<NGetAttribute>
    {
        public NGetAttributeFactory(Func<string, Type, object> createArgument) : base(createArgument)
        {
        }
    }
}
