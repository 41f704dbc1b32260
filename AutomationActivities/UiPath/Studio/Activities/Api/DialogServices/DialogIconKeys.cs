/*
 * Obsolete string keys for the built-in dialog icons.
 */
using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.DialogServices;

[FeatureRequirement("DialogServiceV2")]
[Obsolete("Please use DialogIcons")]
public static class DialogIconKeys
{
    /// <summary>
    /// These are static readonly rather than const, so callers read the value at run time instead
    /// of compiling it into their own assemblies.
    /// </summary>
    [Obsolete("Field declared as static readonly must be kept for compatibility reasons")]
    public static readonly string Info = "info";

    [Obsolete("Field declared as static readonly must be kept for compatibility reasons")]
    public static readonly string Error = "error";

    [Obsolete("Field declared as static readonly must be kept for compatibility reasons")]
    public static readonly string Warning = "warning";

    [Obsolete("Field declared as static readonly must be kept for compatibility reasons")]
    public static readonly string Experimental = "experimental";
}
