using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Morphing;

/// <summary>
/// Only UpdateDisplayName defaults to true. Both type-related flags start false, so expressions
/// stay untouched unless the caller opts in.
/// </summary>
[FeatureRequirement("MorphingCapabilitiesV1")]
public sealed record MorphModelItemArgs
{
    /// <summary>
    /// When true, the resulting activity will get the same types and names for variables and arguments and all expressions will be updated to use
    /// these replacements.
    /// When false, the output types of the morphed activity will have different types and/or names and all expressions will remain untouched.
    /// </summary>
    public bool UpdateVariableTypes { get; set; }

    /// <summary>
    /// When true, the output of morph model item will clear out arguments that have the same types and names, even if <see cref="MorphModelItemArgs.UpdateVariableTypes"/> is set to false.
    /// </summary>
    public bool ForceClearOutArguments { get; set; }

    /// <summary>
    /// When true, the display name of the morphed activity will be set to the same as the name of the generated model item.
    /// </summary>
    public bool UpdateDisplayName { get; set; } = true;
}
