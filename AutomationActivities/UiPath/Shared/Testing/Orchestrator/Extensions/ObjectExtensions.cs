/*
 * Copies every property that TypeDescriptor reports for the object's runtime type into an
 * ExpandoObject so callers can read them dynamically; a null object throws at GetType.
 */
#nullable disable
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;

namespace UiPath.Shared.Testing.Orchestrator.Extensions
{
    internal static class ObjectExtensions
    {
        public static dynamic ToDynamic(this object value)
        {
            IDictionary<string, object> expando = new ExpandoObject();

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value.GetType()))
            {
                expando.Add(property.Name, property.GetValue(value));
            }

            return expando as ExpandoObject;
        }
    }
}
