/*
 * Looks up the enabled-state resolver for a given property type.
 */
using System;

namespace UiPath.Shared.Activities.Design.Contracts
{
    internal interface IPropertyResolver
    {
        IModelPropertyResolver Get(Type propertyType);
    }
}
