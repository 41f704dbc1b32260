/*
 * Declares processing an exception, with an optional flag, true by default, for showing it.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExceptionService
{
    void ProcessException(Exception ex, bool showException = true);
}
