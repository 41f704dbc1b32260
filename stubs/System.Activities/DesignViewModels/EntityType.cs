// Stand-in for System.Activities.DesignViewModels.EntityType of the design host: one custom type of
// an entities bundle, its name and properties.
using System.Collections.Generic;

namespace System.Activities.DesignViewModels;

public class EntityType
{
    public string Name { get; set; }

    public List<EntityProperty> Properties { get; set; }
}
