/*
 * Activity template factory for T that can also create the activity directly.
 */
using System.Activities.Presentation;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityFactory
{
    internal interface IActivityFactory<T> : IActivityTemplateFactory<T> where T : class
    {
        T CreateActivity();
    }
}
