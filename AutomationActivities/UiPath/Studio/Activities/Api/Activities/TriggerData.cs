using System;
using System.Activities;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// The class that contains data for a trigger.
/// </summary>
[FeatureRequirement("ActivityTriggersV1")]
public sealed class TriggerData
{
    /// <summary>
    /// Initializes the class with the given name and type.
    /// The propertyName will be the same as the name.
    /// The direction will be Out.
    /// </summary>
    /// <param name="name">The name used for the trigger property display name.</param>
    /// <param name="type">The target type of the trigger property.</param>
    public TriggerData(string name, Type type)
        : this(name, name, ArgumentDirection.Out, type)
    {
    }

    /// <summary>
    /// Initializes the class with the given name and type.
    /// The propertyName will be the same as the name.
    /// </summary>
    /// <param name="name">The name used for the trigger property display name.</param>
    /// <param name="direction">The argument direction (Out for now).</param>
    /// <param name="type">The target type of the trigger property.</param>
    public TriggerData(string name, ArgumentDirection direction, Type type)
        : this(name, name, direction, type)
    {
    }

    /// <summary>
    /// Initializes the class with the given properties.
    /// </summary>
    /// <param name="propertyName">The property name that will get generated.</param>
    /// <param name="name">The name used for the trigger property display name.</param>
    /// <param name="direction">The argument direction (Out for now).</param>
    /// <param name="type">The target type of the trigger property.</param>
    public TriggerData(string propertyName, string name, ArgumentDirection direction, Type type)
    {
        // The shorter overloads pass name as propertyName, so the generated property and its
        // display name match unless this overload is used. The two-argument form also fixes
        // Direction to Out. No argument is validated, and every property stays settable
        // afterwards, so a null name or type is carried through as given.
        PropertyName = propertyName;
        Name = name;
        Direction = direction;
        Type = type;
    }
    
    /// <summary>
    /// The name of the property that will be used in the generated scope activity.
    /// </summary>
    public string PropertyName { get; set; }

    /// <summary>
    /// The name that will be displayed in Studio.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The type of the generated property.
    /// </summary>
    public Type Type { get; set; }

    /// <summary>
    /// The direction of the generated property.
    /// </summary>
    public ArgumentDirection Direction { get; set; }
}
