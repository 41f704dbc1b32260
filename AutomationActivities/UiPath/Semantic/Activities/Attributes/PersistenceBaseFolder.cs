/*
 * Base folder choice with implicit values 0 to 2; Root is the default.
 */
namespace UiPath.Semantic.Activities.Attributes;

internal enum PersistenceBaseFolder
{
    Root,
    Debug,
    Cache
}
