/*
 * Environment names, numbered in order from Alpha (0) to Local (3).
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum EnvironmentVersion
{
    Alpha,
    Staging,
    Production,
    Local
}
