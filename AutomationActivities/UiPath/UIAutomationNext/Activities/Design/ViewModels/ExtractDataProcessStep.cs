/*
 * Names which part of extract data a step handles: the target or the next link.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal enum ExtractDataProcessStep
    {
        Target,
        NextLink
    }
}
