// Stand-in for the design host's attribute that names the factory of an activity
// (System.Activities.DesignViewModels): the host asks that factory for the activity that it adds to
// a workflow, instead of creating the activity itself.
namespace System.Activities.DesignViewModels;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityFactoryAttribute : Attribute
{
    public ActivityFactoryAttribute(Type factoryType)
    {
        FactoryType = factoryType;
    }

    public Type FactoryType { get; }
}
