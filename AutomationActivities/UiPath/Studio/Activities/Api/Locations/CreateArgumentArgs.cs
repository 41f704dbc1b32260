/*
 * Input for creating a workflow argument: its name, CLR type, expression text and
 * ArgumentDirection, which is In, Out or InOut.
 */
using System;
using System.Activities;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Locations;

[FeatureRequirement("ArgumentServiceV1")]
public sealed class CreateArgumentArgs
{
    public string Name { get; set; }
    public Type Type { get; set; }
    public string Expression { get; set; }
    public ArgumentDirection Direction { get; set; }
}
