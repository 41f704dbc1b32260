/*
 * Builds new UI automation activities and application cards with their starting property values.
 * Create<T> makes the instance through an overridable hook and flags it for initialization. It
 * then sets verify options from project settings, stamps version V4, applies defaults for the
 * concrete type and fills in a display name. Application cards and SAP logon cards share
 * SetupDefaultApplicationCard, which reads window resize and OCR engine choices from project
 * settings. The _isPortable flag switches several defaults between automatic and simulated
 * interaction.
 */
using System;
using System.Activities;
using System.Activities.Statements;
using System.Linq;

using UiPath.Shared.Activities.Services;
using UiPath.Shared.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ExtractData;
using UiPath.UIAutomationNext.PropertySettings;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Triggers;
using static UiPath.UIAutomationNext.PropertySettings.Property;
using UiPath.Semantic.Activities;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class ActivityFactoryService : IActivityFactoryService
    {
        private readonly IProjectSettingsService _projectSettingsService;
        private readonly IStudioService _studioService;
        private readonly IWindowsRegistryService _registryService;
        private readonly IPlatformInfo _platformInfo = PlatformInfo.Instance;
        /// <summary>
        /// When true, cards attach by file and command line and several activities use simulated
        /// interaction. The constructor sets it to false, so the Automatic and SingleWindow
        /// branches are the ones taken.
        /// </summary>
        private readonly bool _isPortable;

        public ActivityFactoryService(IProjectSettingsService projectSettingsService, IStudioService studioService, IWindowsRegistryService registryService)
        {
            _projectSettingsService = projectSettingsService;
            _studioService = studioService;
            _registryService = registryService;
            _isPortable = false;
        }

        /// <summary>
        /// The instance comes from the virtual hook, so a subclass can supply a derived card; the
        /// shared card defaults are applied afterwards either way.
        /// </summary>
        public NApplicationCard CreateApplicationCard()
        {
            var appCard = CreateApplicationCardInternal();
            SetupDefaultApplicationCard(appCard);
            return appCard;
        }

        /// <summary>
        /// Shared card defaults must run before the file path is set. SetupDefaultApplicationCard
        /// assigns a brand-new TargetApp, which would discard a path written earlier.
        /// </summary>
        public NSAPLogon CreateSAPLogon()
        {
            var sapLogon = new NSAPLogon();
            SetupDefaultApplicationCard(sapLogon);

            // Set default path to local SapLogon.exe
            sapLogon.TargetApp.FilePath = _registryService.GetSapLogonPath().ToSafeLiteralValue();

            return sapLogon;
        }

        protected virtual NApplicationCard CreateApplicationCardInternal() => new NApplicationCard();

        /// <summary>
        /// RequiresInitialization is set to true before Initialize fills in the verify options,
        /// version, type-specific defaults and display name.
        /// </summary>
        public T Create<T>() where T : System.Activities.Activity, ITargetBase, new()
        {
            var activity = CreateInternal<T>();
            activity.RequiresInitialization = true;
            Initialize(activity);
            return activity;
        }

        /// <summary>
        /// Goes through the parameterless Create, so every default is applied first. It then
        /// assigns the given target and sets RequiresInitialization back to false, overriding the
        /// true set there.
        /// </summary>
        public T Create<T>(TargetAnchorable target) where T : System.Activities.Activity, ITargetBase, new()
        {
            var activity = Create<T>();
            activity.Target = target;
            activity.RequiresInitialization = false;
            return activity;
        }

        protected virtual T CreateInternal<T>() where T : new() => new T();

        /// <summary>
        /// Order matters: verify options are chosen first, the version is stamped next, and
        /// display-name handling runs last, after the defaults.
        /// </summary>
        private void Initialize(ITargetBase activity)
        {
            InitializeVerifyOptions(activity);
            activity.Version = NActivityVersion.V4;
            SetDefaultValues(activity);
        }

        /// <summary>
        /// Only activities implementing IVerifyExecutionActivity are touched. NTypeInto is governed
        /// solely by the VerifyTypedText setting and never by VerifyActivities. If the governing
        /// setting is off, VerifyOptions is left as the new instance had it.
        /// </summary>
        private void InitializeVerifyOptions<T>(T activity)
        {
            if (activity is not IVerifyExecutionActivity verifyActivity)
                return;

            if (activity is NTypeInto)
            {
                if (_projectSettingsService.IsEnabled(Property.VerifyTypedText))
                {
                    verifyActivity.VerifyOptions = new VerifyExecutionTypeIntoOptions();
                }
            }
            else if (_projectSettingsService.IsEnabled(Property.VerifyActivities))
            {
                verifyActivity.VerifyOptions = new VerifyExecutionOptions();
            }

            if (verifyActivity.VerifyOptions != null)
            {
                // The `!= true` test treats a null studio service like a non-refreshable panel.
                // For example, a null _studioService gives null != true, which is true, so element
                // verification is enabled.
                verifyActivity.VerifyOptions.DesignContext.IsVerifyElementEnabled = _studioService?.IsPropertyPanelRefreshable != true;
            }
        }

        /// <summary>
        /// The type switch runs at most one case, the first whose pattern matches. Activity types
        /// with no case receive no extra defaults but still reach SetDisplayName.
        /// </summary>
        private void SetDefaultValues(ITargetBase activity)
        {
            switch (activity)
            {
                case NClosePopup nclosePopupActivity:
                    // Each default button name is wrapped in double quotes, so the name b becomes
                    // the string literal "b" inside the generated string-array expression.
                    nclosePopupActivity.PreferredButtons = Constants.DefaultPopupButtons
                        .Select(b => $"\"{b}\"")
                        .GetInArgumentStringArrayExpression();
                    break;

                case NTypeInto nTypeIntoActivity:
                    // Each project setting is applied only when it is present. Otherwise the
                    // activity keeps the value it was constructed with.
                    if (_projectSettingsService.TryGetValue(Property.EmptyFieldMode, out NEmptyFieldMode emptyFieldMode))
                    {
                        nTypeIntoActivity.EmptyFieldMode = emptyFieldMode;
                    }

                    if (_projectSettingsService.TryGetValue(Property.ClickBeforeMode, out NClickMode clickMode))
                    {
                        nTypeIntoActivity.ClickBeforeMode = clickMode;
                    }

                    break;

                case NMouseScroll nMouseScroll:
                    nMouseScroll.Direction = NScrollDirection.Down; // Default scroll direction
                    nMouseScroll.SearchedElement = new SearchedElement();
                    nMouseScroll.MovementUnits = 10;
                    nMouseScroll.InteractionMode = _isPortable
                        ? NChildInteractionMode.Simulate
                        : NChildInteractionMode.Automatic;
                    break;

                case NCheckState nCheckState:
                    // Both branches start as empty Sequence containers whose display names come
                    // from localized resource text.
                    nCheckState.IfExists = BuildBody(UiPath_UIAutomationNext.TargetAppears);
                    nCheckState.IfNotExists = BuildBody(UiPath_UIAutomationNext.TargetDoesNotAppear);
                    break;

                case NExtractData nExtractData:
                    nExtractData.AppendResults = false;
                    nExtractData.LimitExtractionTo = LimitType.None;
                    nExtractData.MaximumResults = 0;
                    break;

                case NKeyboardShortcuts nKeyboardShortcut:
                    if (_isPortable)
                    {
                        nKeyboardShortcut.InteractionMode = NChildInteractionMode.Simulate;
                    }

                    break;

                case NTakeScreenshot nTakeScreenshot:
                    nTakeScreenshot.FileName = "screenshot.png";
                    break;

                case NKeyboardTrigger nKeyboardTrigger:
                    nKeyboardTrigger.Mode = NKeyTriggerMode.When;
                    nKeyboardTrigger.IncludeChildren = true;
                    nKeyboardTrigger.BlockEvent = false;
                    nKeyboardTrigger.KeyModifiers = NKeyModifiers.None;
                    break;

                case NClickTrigger nClickTrigger:
                    nClickTrigger.Button = NMouseButton.Left;
                    nClickTrigger.Mode = NClickTriggerMode.When;
                    nClickTrigger.IncludeChildren = true;
                    nClickTrigger.BlockEvent = false;
                    nClickTrigger.KeyModifiers = NKeyModifiers.None;
                    break;

                case NCheckElement nCheckElement:
                    nCheckElement.DelayBefore = 0;
                    break;

                case NUITask nUITaskActivity:
                    nUITaskActivity.AgentType = NUITaskAgentType.MultimodalAgent;
                    break;
                case NInjectJsScript nInjectJsScript:
                    // Doubled braces in the interpolated string emit literal braces, producing a
                    // two-parameter function with blank lines around a placeholder comment.
                    nInjectJsScript.ScriptCode = new InArgument<string>(
                        $"function (element, input) {{{Environment.NewLine}{Environment.NewLine}// Add your javascript code here ...{Environment.NewLine}{Environment.NewLine}}}");
                    break;
                case NNavigateBrowser nNavigateBrowser:
                    // The composed name is assigned here. SetDisplayName later keeps it whenever
                    // it contains a space.
                    nNavigateBrowser.DisplayName = nNavigateBrowser.GetComposedDisplayName();
                    break;
                case NSetRuntimeBrowser nSetRuntimeBrowser:
                    nSetRuntimeBrowser.BrowserType =
                        ArgumentFactoryHelper.CreateValueArgument<NBrowserType>(DefaultSystemBrowser.GetExpressionText());
                    break;
                case NDragAndDrop nDragAndDrop:
                    nDragAndDrop.CursorMotionType = Enums.CursorMotionType.Smooth;
                    nDragAndDrop.DelayBetweenActions = 0.3;
                    break;
                case NSAPCallTransaction nCallTransaction:
                    // Takes the first configured prefix. First() throws if the prefix collection
                    // is empty.
                    nCallTransaction.Prefix = SAPCallTransactionConstants.DefaultPrefixes.First();
                    break;
                case NSAPLogin nSapLogin:
                    nSapLogin.Option = NMultiLogonOption.UseExisting;
                    nSapLogin.IsSecure = true;
                    break;
                case NSAPClickPictureOnScreen nSapClickPictureOnScreen:
                    nSapClickPictureOnScreen.ClickType = NClickType.Single;
                    break;
                case NSAPSelectDatesInCalendar nSapSelectDatesInCalendar:
                    nSapSelectDatesInCalendar.SelectType = NDateSelectionType.SingleDate;
                    // DateTime.Today is read when the activity is created, so the default date is
                    // the creation day.
                    nSapSelectDatesInCalendar.Date = DateTime.Today;
                    break;
                case NSAPTableCellScope nSapTableCellScope:
                    nSapTableCellScope.RowType = NSAPTableCellScopeRowType.Selected;
                    break;
            }

            // Runs after the switch, so a display name set by a case, such as NNavigateBrowser's,
            // can be kept.
            SetDisplayName(activity);
        }

        /// <summary>
        /// Replaces any existing TargetApp with a fresh one at the current version. Window resize
        /// always comes from project settings.
        /// </summary>
        private void SetupDefaultApplicationCard(NApplicationCard appCard)
        {
            appCard.TargetApp = new TargetApp { Version = NTargetAppVersion.Current };
            appCard.AttachMode = _isPortable ? NAppAttachMode.FileAndCommandLine : NAppAttachMode.SingleWindow;
            appCard.InteractionMode = _isPortable ? NInteractionMode.Simulate : NInteractionMode.Automatic;
            appCard.Version = NApplicationCardVersion.V2;
            appCard.WindowResize = _projectSettingsService.GetResizeWindow();
            appCard.IsDisplayNameAuto = true;

            // The OCR engine is replaced only when the setting exists and differs from its default
            // value. Otherwise the card keeps the engine it was created with.
            if (_projectSettingsService.TryGetValue(DefaultAppCardOCREngine.Key, out string selectedDefaultOCREngineType)
                && selectedDefaultOCREngineType != DefaultAppCardOCREngine.DefaultValue)
            {
                appCard.OCREngine = OCREngineHelper.GetOcrEngineFromType(selectedDefaultOCREngineType);
            }
        }

        /// <summary>
        /// Any name containing a space is kept as it is. A single-word or null name is replaced by
        /// the display name derived from the activity's type.
        /// </summary>
        private static void SetDisplayName(ITargetBase activity)
        {
            if (activity is null || (activity.DisplayName?.Contains(' ') ?? false))
                return;

            activity.DisplayName = activity.GetType().GetDisplayName();
        }

        /// <summary>
        /// Produces an empty Sequence with the given display name, used as a placeholder branch
        /// body.
        /// </summary>
        private static Activity BuildBody(string displayName) => new Sequence { DisplayName = displayName };
    }
}
