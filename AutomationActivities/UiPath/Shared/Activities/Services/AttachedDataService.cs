using System.Activities.Presentation.Model;
using UiPath.Shared.Activities.Services.Interfaces;

namespace UiPath.Shared.Activities.Services
{
    /// <summary>
    /// Reads the attached properties of the workflow designer: what is attached to a model item
    /// under a name stands among its properties under that name.
    /// </summary>
    internal class AttachedDataService : IAttachedDataService
    {
        public bool TryGetAttachedData<TOwner, TData>(TOwner owner, out TData data, string key)
        {
            if (owner is ModelItem modelItem && key != null && modelItem.Properties.Find(key)?.ComputedValue is TData value)
            {
                data = value;
                return true;
            }

            data = default;
            return false;
        }
    }
}
