/*
 * Type converter that accepts every source type and converts any value into a new, empty object,
 * ignoring the input; callers share the static Instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using UiPath.UIAutomationNext.Activities.Design.Services;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

internal class ButtonWidgetTypeConverter : TypeConverter
{
    public static ButtonWidgetTypeConverter Instance = new ButtonWidgetTypeConverter();

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => true;

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return new object();
    }
}
