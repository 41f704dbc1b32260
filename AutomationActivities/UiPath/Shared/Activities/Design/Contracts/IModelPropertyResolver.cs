/*
 * Decides whether a property grid entry is enabled, given the model item that owns the property.
 */
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;

namespace UiPath.Shared.Activities.Design.Contracts
{
    internal interface IModelPropertyResolver
    {
        bool IsEnabled(PropertyEntry property, ModelItem parent);
    }
}
