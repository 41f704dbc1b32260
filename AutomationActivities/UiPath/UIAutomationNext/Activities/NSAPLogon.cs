/*
 * Starts SAP Logon and opens a connection as an application card, adding retry settings to the
 * base card behaviour. GetActivityData packs Retries and DelayBetweenRetries into an SAPLogonData.
 * ActivateApplicationAsync takes that object back from the target app's CustomData, fills in the
 * timeout, executable path and connection name, and calls the activity action service, returning
 * the window it reports. Browser and element inputs of the base card are hidden from the property
 * grid.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;
using System.Activities;
using System.Threading;

namespace UiPath.UIAutomationNext.Activities
{
    [ActivityType(SelectionActivityType.SAPLogon)]
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSAPLogon)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSAPLogon)), LocalizedActivityCategory()]
    public class NSAPLogon : NApplicationCard
    {
        private readonly Lazy<IActivityActionService> _activityActionService;

        public NSAPLogon() : this(null)
        {
        }

        /// <summary>
        /// The resolver is not passed to the base constructor. It is used only to create this
        /// class's own lazily resolved action service.
        /// </summary>
        internal NSAPLogon(IServiceResolver serviceResolver) : base()
        {
            _activityActionService = RuntimeHelper.CreateService<IActivityActionService>(serviceResolver);
        }

        #region Properties

        #region General

        #region Behavior

        [DefaultValue(null), NextArgumentSetting("SAPLogonRetries")]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPLogonNumberOfRetries))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPLogonNumberOfRetriesDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        public InArgument<int> Retries { get; set; }

        [DefaultValue(null), NextArgumentSetting("SAPLogonDelayBetweenRetries")]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPLogonRetryInterval))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPLogonRetryIntervalDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        public InArgument<double> DelayBetweenRetries { get; set; }

        /// <summary>
        /// The hidden overrides are auto-properties, so their values are stored in this class
        /// rather than in the base implementation.
        /// </summary>
        [Browsable(false)]
        public override InArgument<UiElement> InUiElement { get; set; }

        [Browsable(false)]
        public override InArgument<NAppOpenMode> OpenMode { get; set; }

        [Browsable(false)]
        public override InArgument<BrowserUserDataFolderMode> UserDataFolderMode { get; set; }

        [Browsable(false)]
        public override InArgument<string> UserDataFolderPath { get; set; }

        [Browsable(false)]
        public override InArgument<bool> IsIncognito { get; set; }

        [Browsable(false)]
        public override InArgument<NWebDriverMode> WebDriverMode { get; set; }

        #endregion

        #endregion

        #endregion Properties

        internal override IActivityData GetActivityData(IActivityContextWrapper context)
        {
            // The delay is entered in seconds and converted with SecondsToMilliseconds before it
            // is stored.
            return new SAPLogonData() { Activity = this, Retries = Retries.Get(context), DelayBetweenRetries = DelayBetweenRetries.Get(context).SecondsToMilliseconds() };
        }

        internal override async Task<IUiNodeX> ActivateApplicationAsync(ITargetApp targetApp, System.Threading.CancellationToken token)
        {
            // The cast assumes CustomData holds an SAPLogonData, such as the one from
            // GetActivityData. Any other object throws InvalidCastException, and null gives a
            // NullReferenceException on the next line.
            var actionData = (SAPLogonData)targetApp.CustomData;

            actionData.Timeout = targetApp.Timeout;
            actionData.SAPLogonPath = targetApp.FilePath;
            // The target app's Arguments string is used as the SAP connection name.
            actionData.ConnectionName = targetApp.Arguments;

            // A null service result gives a null window instead of throwing.
            return (await _activityActionService.Value.SAPLogonAsync(actionData, token))?.Window;
        }
    }
}
