/*
 * Fills in design-time metadata for a designer view model's DesignProperty-typed properties, using
 * attributes on those properties. GetForType reads each view-model type's matching properties and
 * their attributes once by reflection and caches them. Initialize creates any missing
 * DesignProperty instances and copies the attribute values into them through DesignProperty's own
 * properties, looked up by name. The visibility helpers set IsVisible on those instances, or
 * capture and restore it as a name-to-flag map.
 */
using System.Activities.DesignViewModels;
using System.Activities.ViewModels;
using System.ComponentModel;
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal static class PropertyInitialization
{
    private static readonly Type DesignPropertyType = typeof(DesignProperty);

    /// <summary>
    /// Design properties of each runtime view-model type, paired with their attributes. GetForType
    /// fills this lazily and entries are never removed.
    /// </summary>
    private static readonly Dictionary<Type, List<DesignPropertyTuple>> s_propertyCache = new();

    /// <summary>
    /// DesignProperty's public instance properties keyed by name. The indexer lookups below, such
    /// as "Tooltip" or "RowName", throw KeyNotFoundException if DesignProperty has no property of
    /// that name.
    /// </summary>
    private static readonly Dictionary<string, PropertyInfo> s_designPropertyDescriptors = DesignPropertyType.GetProperties(BindingFlags.Public | BindingFlags.Instance).ToDictionary(p => p.Name, p => p);


    /// <summary>
    /// Compares names case-insensitively and returns null when no design property matches.
    /// </summary>
    public static DesignPropertyTuple GetPropertyInfo(IDesignerPropertiesViewModel target, string propertyName) =>
        GetForType(target.GetType())
            .FirstOrDefault(p => p.Property.Name.ToLowerInvariant() == propertyName.ToLowerInvariant());


    public static void Initialize(IDesignerPropertiesViewModel target)
    {
        if (target is null)
            return;

        var properties = GetForType(target.GetType());

        foreach (var prop in properties)
        {
            // Instantiate prop info object if not already instantiated
            var propInstance = prop.Property.GetValue(target);

            if (propInstance is null)
            {
                // Only a null slot gets a new instance, built with the declared type's
                // parameterless constructor, so an instance assigned earlier is updated in place.
                propInstance = Activator.CreateInstance(prop.Property.PropertyType);
                prop.Property.SetValue(target, propInstance);
            }

            // Each attribute is optional, and a missing one leaves its field on the DesignProperty
            // untouched. The description attribute fills the Tooltip field.
            if (prop.Info.Category != null)
                s_designPropertyDescriptors["Category"].SetValue(propInstance, prop.Info.Category.Category);

            if (prop.Info.DisplayName != null)
                s_designPropertyDescriptors["DisplayName"].SetValue(propInstance, prop.Info.DisplayName.DisplayName);

            if (prop.Info.Description != null)
                s_designPropertyDescriptors["Tooltip"].SetValue(propInstance, prop.Info.Description.Description);

            // must wrap DesignPropertyAttribute otherwise we won't read the provided values
            if (prop.Info.Properties != null)
            {
                s_designPropertyDescriptors["IsVisible"].SetValue(propInstance, prop.Info.Properties.IsVisible);
                s_designPropertyDescriptors["IsPrincipal"].SetValue(propInstance, prop.Info.Properties.IsPrincipal);
                s_designPropertyDescriptors["IsRequired"].SetValue(propInstance, prop.Info.Properties.IsRequired);

                // SetString stores the resource string named by the placeholder text when one
                // exists, otherwise the text itself.
                if (!string.IsNullOrEmpty(prop.Info.Properties.Placeholder))
                    SetString(propInstance, s_designPropertyDescriptors["Placeholder"], prop.Info.Properties.Placeholder);

                s_designPropertyDescriptors["OrderIndex"].SetValue(propInstance, prop.Info.Properties.RowIdx);
                s_designPropertyDescriptors["ColumnOrder"].SetValue(propInstance, prop.Info.Properties.ColumnIdx);
                // OrderIndex and ColumnOrder are set for any index, but a row name only for a
                // non-negative row. For example, RowIdx 2 gives "RIDX_2", or the resource string
                // with that key.
                if (prop.Info.Properties.RowIdx >= 0)
                    SetString(propInstance, s_designPropertyDescriptors["RowName"], $"RIDX_{prop.Info.Properties.RowIdx}");
            }

            // DefaultValue shorthand for value
            if (prop.Info.DefaultValue != null && s_designPropertyDescriptors["Value"].GetValue(propInstance) == null)
                s_designPropertyDescriptors["Value"].SetValue(propInstance, prop.Info.DefaultValue.Value);

            // must use WidgetTypeAttribute property type otherwise we won't be able to cast it
            if (prop.Info.WidgetType != null)
            {
                var widget = new DefaultWidget { Type = prop.Info.WidgetType.WidgetType };

                // For "Image" the widget is replaced by ImageWidget.External, discarding the
                // DefaultWidget just built.
                if (prop.Info.WidgetType.WidgetType == "Image")
                    widget = ImageWidget.External;

                // For "AutoComplete" the widget gets the metadata entry
                // SupportOnlyDataSourceValues = True.
                if (prop.Info.WidgetType.WidgetType == "AutoComplete")
                    widget.Metadata.Add("SupportOnlyDataSourceValues", "True");

                s_designPropertyDescriptors["Widget"].SetValue(propInstance, widget);
            }
        }
    }

    public static void SetVisibility(IDesignerPropertiesViewModel viewModel, bool visible)
    {
        if (viewModel == null)
            return;

        // A design property that is still null becomes the SetValue target below, and reflection
        // throws for a null instance target. Initialize is therefore needed first.
        var properties = GetForType(viewModel.GetType())
            .Select(prop => prop.Property.GetValue(viewModel));

        foreach (var prop in properties)
            s_designPropertyDescriptors["IsVisible"].SetValue(prop, visible);
    }

    private static void SetString(object target, PropertyInfo propProperty, string tentativeString)
    {
        // The text is used as a resource key, and a missing key returns null, in which case the
        // text itself is stored.
        var resourceString = UiPath_UIAutomationNext.ResourceManager.GetString(tentativeString);
        propProperty.SetValue(target, resourceString is null ? tentativeString : resourceString);
    }

    private static List<DesignPropertyTuple> GetForType(Type targetType)
    {
        // Keyed by the exact runtime type, so a derived view model gets its own entry.
        if (s_propertyCache.TryGetValue(targetType, out var cachedProperties))
            return cachedProperties;

        // Keeps public instance properties whose type is DesignProperty or derives from it,
        // including inherited ones.
        var properties = targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
            .Where(p => p.PropertyType.IsAssignableTo(DesignPropertyType))
            .Select(p =>
            {
                var info = new DesignPropertyInfo();
                // For each attribute kind, only the first one found is kept.
                var attributes = p.GetCustomAttributes().ToArray();

                info.Category = attributes.OfType<LocalizedCategoryAttribute>().FirstOrDefault();
                info.DisplayName = attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault();
                info.Description = attributes.OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
                info.Properties = attributes.OfType<DesignPropertyAttribute>().FirstOrDefault();
                info.DefaultValue = attributes.OfType<DefaultValueAttribute>().FirstOrDefault();
                info.WidgetType = attributes.OfType<WidgetTypeAttribute>().FirstOrDefault();
                info.DisplayIndex = attributes.OfType<DisplayIndexAttribute>().FirstOrDefault();
                info.NotMapped = attributes.Any(a => a is NotMappedPropertyAttribute);

                return new DesignPropertyTuple(p, info);
            })
            .ToList();

        s_propertyCache[targetType] = properties;

        return properties;
    }

    public static Dictionary<string, bool>? GetVisibilityState(IDesignerPropertiesViewModel? target)
    {
        if (target == null)
            return null;

        var properties = GetForType(target.GetType());
        var visibilityState = new Dictionary<string, bool>();

        foreach (var prop in properties)
        {
            var designProp = prop.Property.GetValue(target);
            // Design properties still null are skipped, so the map holds only initialized ones,
            // keyed by view-model property name.
            if (designProp is not null)
            {
                var isVisible = (bool)s_designPropertyDescriptors["IsVisible"].GetValue(designProp)!;
                visibilityState.Add(prop.Property.Name, isVisible);
            }
        }
        return visibilityState;
    }

    public static void SetVisibilityState(IDesignerPropertiesViewModel? target, Dictionary<string, bool>? visibilityState)
    {
        if (target == null || visibilityState == null)
            return;

        var properties = GetForType(target.GetType());
        foreach (var state in visibilityState)
        {
            // Names match case-sensitively here, unlike GetPropertyInfo. Keys with no matching
            // property, or with a null design property, are ignored.
            var prop = properties.FirstOrDefault(p => p.Property.Name == state.Key);
            if (prop is not null)
            {
                var designProp = prop.Property.GetValue(target);
                if (designProp is not null)
                    s_designPropertyDescriptors["IsVisible"].SetValue(designProp, state.Value);
            }
        }
    }
}
