/*
 * Describes workflow locations through an abstract base holding a name, a type and a default
 * ActivityWithResult. Argument info extends it with a direction and a required flag, and variable
 * info extends it with an owner reference. Global variables use a separate, unrelated class.
 */
using System;
using System.Activities;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Locations;

[FeatureRequirement("ArgumentServiceV1")]
public sealed class ArgumentInfo : LocationInfo
{
    public ArgumentDirection Direction { get; set; }
    public bool IsRequired { get; set; }
}

[FeatureRequirement("VariableServiceV1")]
public sealed class VariableInfo : LocationInfo
{
    public string OwnerIdRef { set; get; }
}

[FeatureRequirement("VariableServiceV1")]
public abstract class LocationInfo
{
    public string Name { get; set; }
    public Type Type { get; set; }
    public ActivityWithResult Default { get; set; }
}

[FeatureRequirement("VariableServiceV2")]
public sealed class GlobalVariableInfo
{
    public string Name { get; }
    public string Expression { get; }
    public string TypeFullyQualifiedName { get; }

    /// <summary>
    /// The constructor is internal, so only this assembly creates instances, and all three
    /// properties are read-only after construction.
    /// </summary>
    internal GlobalVariableInfo(string name, string expression, string typeFullyQualifiedName)
    {
        Name = name;
        Expression = expression;
        TypeFullyQualifiedName = typeFullyQualifiedName;
    }
}
