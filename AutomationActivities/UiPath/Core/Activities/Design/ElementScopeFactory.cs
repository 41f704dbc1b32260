/*
 * Builds an ElementScope with only the shared TargetActivityFactory defaults.
 */
namespace UiPath.Core.Activities.Design
{
    public class ElementScopeFactory : TargetActivityFactory<ElementScope>
    {
    }
}
