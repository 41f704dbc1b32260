/*
 * Builds a CalloutScope whose CalloutForm is an ActivityFunc taking the target element's rectangle
 * and window handle, then tries to fill its handler with an activity found by reflection. The
 * callout activity type is looked up once among assemblies already loaded in the current
 * AppDomain. If that assembly or type is absent, the scope comes back with a handler-less
 * CalloutForm. Otherwise a new instance becomes the handler, and its two properties are bound to
 * the func's arguments through dynamic dispatch.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the CalloutScope activity with body.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Win32 |
                       ActivityFilterType.Uwp)]
    public sealed class CalloutScopeWithBodyFactory : TargetActivityFactory<CalloutScope>
    {
        private const string CalloutAssemblyName = "UiPath.Callout.Activity";
        private const string CalloutActivityName = "CallOutActivity";

        /// <summary>
        /// Lazy caches whatever FindCalloutActivity returns, null included, so the assembly scan
        /// runs once per process.
        /// </summary>
        private static readonly Lazy<Type> _calloutType = new(() => FindCalloutActivity());

        public override CalloutScope Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            var calloutScopeActivity = base.Create(target, dataObject);

            // The names of these delegate arguments are what the handler's bindings refer to, so
            // both are shared between the ActivityFunc and the handler.
            var targetElementPositionArgument = new System.Activities.DelegateInArgument<Rectangle>("TargetElementPosition");
            var targetWindowHandleArgument = new System.Activities.DelegateInArgument<nint>("TargetWindowHandle");

            calloutScopeActivity.CalloutForm = new System.Activities.ActivityFunc<Rectangle, nint, Task>
            {
                Argument1 = targetElementPositionArgument,
                Argument2 = targetWindowHandleArgument,
            };

            dynamic calloutActivity = GetDefaultCalloutDesigner();

            if (calloutActivity == null)
            {
                return calloutScopeActivity;
            }

            calloutScopeActivity.CalloutForm.Handler = (System.Activities.Activity)calloutActivity;

            calloutActivity.TargetElementPosition = targetElementPositionArgument;
            calloutActivity.TargetWindowHandle = targetWindowHandleArgument;

            return calloutScopeActivity;
        }

        private static Type FindCalloutActivity()
        {
            // Searches only assemblies already loaded; nothing is loaded here, so the result
            // depends on what was loaded before the first lookup.
            var callout = AppDomain.CurrentDomain
                .GetAssemblies()
                .FirstOrDefault(a => a.GetName().Name.Equals(CalloutAssemblyName));

            if (callout == null)
            {
                return null;
            }

            // Matches on the simple type name only, so the first type with that name in the
            // assembly is used, whatever its namespace.
            return callout.DefinedTypes.FirstOrDefault(a => a.Name == CalloutActivityName)?.AsType();
        }

        private static System.Activities.Activity GetDefaultCalloutDesigner()
        {
            var activityType = _calloutType.Value;

            if (activityType == null)
            {
                return null;
            }

            // Requires a public parameterless constructor; each call yields a fresh instance, so
            // every scope gets its own handler.
            return (System.Activities.Activity)Activator.CreateInstance(activityType);
        }
    }
}
