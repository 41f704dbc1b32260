/*
 * Builds a view model for a model object by reflection. It looks for a type named after the
 * model's class plus "ViewModel" in the assembly of an anchor value, then constructs that type
 * with the bound values as constructor arguments. It works as a single or multi binding converter,
 * and the multi form passes its array straight to the single form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    internal class ModelToViewModel : IValueConverter, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            => Convert((object)values, targetType, parameter, culture);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            object assemblyAnchor = null;
            object model = null;
            var args = new List<object>();

            // A single value serves as both anchor and model. With two or more values, for example
            // [a, b], a's assembly is searched for a view model named after b's type.
            var values = value as object[] ?? new[] { value };

            if (values.Length == 1)
            {
                assemblyAnchor = values.First();
                model = values.First();
            }
            else
            {
                assemblyAnchor = values[0];
                model = values[1];
            }

            if (model == null)
                return null;

            // With parameter "true" the anchor is left out of the constructor arguments. For a
            // single value this leaves no arguments, so the parameterless constructor is used.
            if (parameter?.ToString().ToLower() == "true")
                args.AddRange(values.Skip(1));
            else
                args.AddRange(values);

            var modelType = model.GetType();
            var nameToFind = modelType.Name + "ViewModel";

            assemblyAnchor.GetType().Assembly.TryGetTypeByName(t => t.Name == nameToFind, $"{nameof(ModelToViewModel)}.{nameToFind}", out var viewModelType);

            // With no matching type, the original input is returned unchanged, which for a multi
            // binding is the whole array.
            if (viewModelType == null)
                return value;

            try
            {
                // This throws if no constructor fits the argument count and types; the exception
                // is traced and the binding gets null.
                return Activator.CreateInstance(viewModelType, args.ToArray());
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);

                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
