/*
 * Initializes an activity of any type from an untyped options object.
 */
using System.Activities;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IActivityInitializerService
{
    T Initialize<T>(T activity, object options) where T : Activity;
}
