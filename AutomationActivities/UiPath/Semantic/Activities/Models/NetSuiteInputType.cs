/*
 * NetSuite input kinds. None is zero and the default.
 */
namespace UiPath.Semantic.Activities.Models;

public enum NetSuiteInputType
{
    None,
    Simple,
    RichText
}
