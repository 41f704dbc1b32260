/*
 * Result codes for semantic operations. Each has a Priority: 0 for Success, Fail and
 * IncompatibleStrategy; 50 for NoItemsFound, NoItemsMatched and FieldDisabled; 100 for
 * ServiceUnavailable. Success has no description. Fail and IncompatibleStrategy share the
 * SemaGenericFail description, while every other code has a description of its own.
 */
namespace UiPath.Semantic.Activities.Exceptions;

using UiPath.UIAutomationNext.Attributes;
using Localization = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal enum SemanticResultCode
{
	[Priority(0)]                                            Success,
	[Priority(0)]  [LocalizedDescription(nameof(Localization.SemaGenericFail            ))]  Fail,
	[Priority(0)]  [LocalizedDescription(nameof(Localization.SemaGenericFail            ))]  IncompatibleStrategy,
    [Priority(50)] [LocalizedDescription(nameof(Localization.SemaNoItemsFound           ))]  NoItemsFound,
    [Priority(50)] [LocalizedDescription(nameof(Localization.SemaNoItemsMatched         ))]  NoItemsMatched,
    [Priority(50)] [LocalizedDescription(nameof(Localization.SemaTargetFieldDisabled    ))]  FieldDisabled,
    [Priority(100)][LocalizedDescription(nameof(Localization.SemaServiceUnavailable     ))]  ServiceUnavailable
}
