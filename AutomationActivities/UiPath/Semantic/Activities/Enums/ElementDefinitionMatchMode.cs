/*
 * Element match modes. Precise is an alias of Exact, so both equal zero.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum ElementDefinitionMatchMode
    {
        Exact,
        Similar,
        Precise = Exact
    }
}
