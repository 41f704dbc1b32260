// Stand-in for System.Activities.DesignViewModels.EntityProperty of the design host: one property
// of a custom type, its name and type.
namespace System.Activities.DesignViewModels;

public class EntityProperty
{
    public string Name { get; set; }

    public Type Type { get; set; }
}
