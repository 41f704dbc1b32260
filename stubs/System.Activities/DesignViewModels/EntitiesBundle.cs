// Stand-in for System.Activities.DesignViewModels.EntitiesBundle of the design host: the entity
// types from which the host builds custom types.
using System.Collections.Generic;

namespace System.Activities.DesignViewModels;

public class EntitiesBundle
{
    public EntitiesBundle(IEnumerable<EntityType> entities)
    {
        Entities = new List<EntityType>(entities);
    }

    public IReadOnlyList<EntityType> Entities { get; }
}
