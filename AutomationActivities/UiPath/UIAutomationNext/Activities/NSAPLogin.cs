/*
 * Logs in to an SAP session by sending credentials, client, language and the multi-logon option to
 * the activity action service. It targets the main window of the surrounding application instead
 * of searching for an element. CacheMetadata checks at design time that the required inputs are
 * bound, and IsSecure decides which of the two password arguments is required and later read.
 * ExecuteAsync builds the login data, starts the activity, attaches the window node and timeout,
 * awaits the service and returns that node in its result. Target and HealingAgentBehavior are
 * hidden from the property grid, since no element search runs.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities
{
    [ActivityType(SelectionActivityType.SAPLogin)]
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSAPLogin)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSAPLogin)), LocalizedActivityCategory()]
    public class NSAPLogin : TargetBase
    {
        public NSAPLogin() : this(null)
        {
        }

        internal NSAPLogin(IServiceResolver serviceResolver) : base(serviceResolver)
        {
        }

        #region Properties

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyUsername))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyUsernameDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<string> Username { get; set; }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySecurePassword))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySecurePasswordDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<SecureString> SecurePassword { get; set; }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyPassword))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyPasswordDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<string> Password { get; set; }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyClient))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyClientDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<string> Client { get; set; }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyLanguage))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyLanguageDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [DefaultValue(null)]
        public InArgument<string> Language { get; set; }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyMultiLogonOption))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyMultiLogonOptionDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        public NMultiLogonOption Option { get; set; }

        /// <summary>
        /// Switch between SecurePassword and Password. It is hidden from the property grid and
        /// defaults to false, so Password is the argument validated and read unless this is set.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyIsSecure))]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Relabelled as the SAP session window output.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSessionWindow))]
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        public override OutArgument<UiElement> OutUiElement { get => base.OutUiElement; set => base.OutUiElement = value; }

        [Browsable(false)]
        public override TargetAnchorable Target { get => base.Target; set => base.Target = value; }

        [Browsable(false)]
        public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }

        #endregion

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // Exactly one password argument is required: SecurePassword when IsSecure is true,
            // Password when it is false. An unbound counterpart therefore never raises an error.
            if (IsSecure && SecurePassword.IsEmpty())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertySecurePassword));
            }

            if (!IsSecure && Password.IsEmpty())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyPassword));
            }

            // Username, Client and Language are required in both password modes. Each missing one
            // adds its own validation error, so several errors can be reported at once.
            if (Username.IsEmpty())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyUsername));
            }

            if (Client.IsEmpty())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyClient));
            }

            if (Language.IsEmpty())
            {
                metadata.AddValidationError(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyLanguage));
            }
        }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

            // Only the argument matching IsSecure is read. A null SecureString yields a null
            // password instead of an exception, because of the null-conditional call.
            var password = IsSecure ? SecurePassword.Get(context)?.GetString(false) : Password.Get(context);

            var data = new SAPLoginData()
            {
                Activity = this,
                Username = Username.Get(context),
                Password = password,
                Client = Client.Get(context),
                Language = Language.Get(context),
                Option = Option
            };

            ActivityStart(runtimeContext, data);

            // The login is sent to the application's main window. If there is no application
            // runtime data or no main window, NodeNotFoundException is thrown before the service
            // is called.
            data.NodeX = (runtimeContext.ApplicationRuntimeData?.MainWindow ?? throw new NodeNotFoundException()).NodeX;
            data.Timeout = runtimeContext.GetExecuteTimeout();

            await ActivityActionService.Value.SAPLoginAsync(data, cancellationToken);

            // The result carries the same node that the login was sent to.
            return new ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
