/*
 * Login kinds of a user. The literal display keys differ from the member names, so Anonymous shows
 * as "Trial".
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.Semantic.Activities.Enums;

internal enum UserType
{
    [LocalizedDisplayName("Trial")]
    Anonymous,
    [LocalizedDisplayName("OnPremise")]
    OnPremLoggedIn,
    [LocalizedDisplayName("OnCloud")]
    CloudLoggedIn,
    [LocalizedDisplayName("Auth0OnCloud")]
    Auth0LoggedIn
}
