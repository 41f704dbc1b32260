/*
 * Picks a view for a view model by naming convention. It strips a trailing "ViewModel" from the
 * item's type name, appends "View", and looks for a UIElement type of that name in the view
 * model's assembly. Items that are not IBaseViewModel, or that have no matching view, fall back to
 * the base selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    internal class ViewModelToViewSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is IBaseViewModel vm))
                return base.SelectTemplate(item, container);

            var viewModelType = vm.GetType();
            // Everything from the last "ViewModel" onward is removed, so DataColumnViewModel
            // becomes DataColumn and then DataColumnView.
            var name = viewModelType.Name.EndsWith("ViewModel", StringComparison.Ordinal) ? 
                viewModelType.Name.Remove(viewModelType.Name.LastIndexOf("ViewModel", StringComparison.Ordinal)) : viewModelType.Name;

            var searchViewTypeName = name + "View";

            var uiElementType = typeof(UIElement);

            if (!viewModelType.Assembly.TryGetTypeByName(t => t.Name == searchViewTypeName && uiElementType.IsAssignableFrom(t), $"{nameof(ViewModelToViewSelector)}.{searchViewTypeName}", out var viewType))
                return base.SelectTemplate(item, container);

            // A new template is built on every call, and the view is created through its
            // parameterless constructor.
            var viewFactory = new FrameworkElementFactory(viewType);
            return new DataTemplate { VisualTree = viewFactory, DataType = viewModelType };
        }
    }
}
