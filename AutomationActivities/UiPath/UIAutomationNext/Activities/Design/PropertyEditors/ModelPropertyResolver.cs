using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using UiPath.Shared.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Lets a property of the target and extraction models be edited unless the property itself is
    /// read-only.
    /// </summary>
    internal class ModelPropertyResolver : IModelPropertyResolver
    {
        public bool IsEnabled(PropertyEntry property, ModelItem parent) => property != null && !property.IsReadOnly;
    }
}
