/*
 * Direction for source generation: left-to-right or right-to-left.
 */
namespace UiPath.Semantic.Activities.Extensions;

internal enum GenerateSourceDirection
{
    Left2Right,
    Right2Left
}
