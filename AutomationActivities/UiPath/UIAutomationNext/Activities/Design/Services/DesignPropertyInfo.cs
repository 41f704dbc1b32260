/*
 * Design-time metadata for properties. DesignPropertyInfo bundles the display, category,
 * description, design-flag, default-value, widget and index attributes with a NotMapped flag.
 * DesignPropertyTuple pairs a reflected PropertyInfo with that bundle. DesignPropertyAttribute and
 * WidgetTypeAttribute can be placed only on properties and carry layout and widget hints.
 */
using System.ComponentModel;
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{

    internal class DesignPropertyInfo
    {
        public LocalizedDisplayNameAttribute DisplayName { get; set; }
        public LocalizedCategoryAttribute Category { get; set; }
        public LocalizedDescriptionAttribute Description { get; set; }
        public DesignPropertyAttribute Properties { get; set; }
        public DefaultValueAttribute DefaultValue { get; set; }
        public WidgetTypeAttribute WidgetType { get; set; }
        public DisplayIndexAttribute DisplayIndex { get; set; }
        public bool NotMapped { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    internal class DesignPropertyAttribute : Attribute
    {
        public bool IsPrincipal { get; set; }
        /// <summary>
        /// Visible unless an attribute usage sets it to false.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        public bool IsRequired { get; set; }
        public string Placeholder { get; set; }
        /// <summary>
        /// Row and column stay at -1 unless the attribute usage assigns an index.
        /// </summary>
        public int RowIdx { get; set; } = -1;
        public int ColumnIdx { get; set; } = -1;
    }

    internal class DesignPropertyTuple
    {
        public DesignPropertyTuple(PropertyInfo property, DesignPropertyInfo info)
        {
            Property = property;
            Info = info;
        }
        public PropertyInfo Property { get; }
        public DesignPropertyInfo Info { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    internal class WidgetTypeAttribute : Attribute
    {
        /// <summary>
        /// The widget type is a free-form string stored exactly as given.
        /// </summary>
        public WidgetTypeAttribute(string widgetType)
        {
            WidgetType = widgetType;
        }

        public string WidgetType { get; }
    }
}
