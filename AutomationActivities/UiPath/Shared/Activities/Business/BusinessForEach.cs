/*
 * Abstract TargetNativeBase subtype that adds nothing; its internal constructor limits subclassing
 * to this assembly and its friends.
 */
#nullable disable
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Shared.Activities.Business
{
    public abstract class BusinessForEach : TargetNativeBase 
    { 
        internal BusinessForEach(IServiceResolver serviceResolver) : base(serviceResolver) { }
    }
}
