// Stand-in for the design host's attribute that names an activity's view model
// (System.Activities.DesignViewModels): the host builds that view model, with its design services,
// to show the activity's properties. A view model of an open generic type is closed on the
// activity's type arguments.
namespace System.Activities.DesignViewModels;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ViewModelClassAttribute : Attribute
{
    public ViewModelClassAttribute(Type viewModelType)
    {
        ViewModelType = viewModelType;
    }

    public Type ViewModelType { get; }
}
