/*
 * Service contract with a read-write flag recording whether the new-experience banner was
 * dismissed.
 */
using UiPath.UIAutomationNext.Contracts;

#nullable enable

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IProcessUserSettingsService : IService 
{
    bool IsNewExperienceBannerDismissed { get; set; }
}
