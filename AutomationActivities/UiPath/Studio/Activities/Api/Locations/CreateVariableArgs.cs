/*
 * Input for creating a variable: the owning activity, the variable's name, its CLR type and its
 * expression text.
 */
using System;
using System.Activities;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Locations;

[FeatureRequirement("VariableServiceV1")]
public sealed class CreateVariableArgs
{
    public Activity Owner { get; set; }
    public string Name { get; set; }
    public Type Type { get; set; }
    public string Expression { get; set; }
}
