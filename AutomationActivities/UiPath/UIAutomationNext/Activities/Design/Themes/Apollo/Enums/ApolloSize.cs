/*
 * Lists size choices for Apollo-themed controls; Default comes first, so it is the value of an
 * unset field.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Themes.Apollo.Enums
{
    public enum ApolloSize
    {
        Default,
        ExtraSmall,
        Small
    }
}
