/*
 * Describes an expression token by its text, a type label given as a string, and a runtime
 * expression Type.
 */
using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Expressions;

[FeatureRequirement("ExpressionServiceV1")]
public class Token
{
    public string StringRepresentation { get; set; }

    public string TokenType { get; set; }

    public Type ExpressionType { get; set; }
}
