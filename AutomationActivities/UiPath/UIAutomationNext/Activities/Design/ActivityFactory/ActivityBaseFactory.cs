/*
 * Generic base for design-time activity factories: both the template entry point Create and
 * CreateActivity resolve the registered IActivityFactoryService and ask it for a new T, ignoring
 * the drop target and data object. T must be an Activity that implements ITargetBase and has a
 * public parameterless constructor.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityFactory
{
    public abstract class ActivityBaseFactory<T> : IActivityFactory<T>, IActivityTemplateFactory<T>
        where T: Activity, ITargetBase, new()
    {
        private readonly Func<string, Type, object> _createArgument;

        public ActivityBaseFactory()
        {
        }

        public ActivityBaseFactory(Func<string, Type, object> createArgument)
        {
            _createArgument = createArgument;
        }

        public T CreateActivity()
        {
            return ServiceResolver.Get<IActivityFactoryService>().Create<T>();
        }
        public T Create(DependencyObject target, IDataObject dataObject)
        {
            return CreateActivity();
        }
    }
}
