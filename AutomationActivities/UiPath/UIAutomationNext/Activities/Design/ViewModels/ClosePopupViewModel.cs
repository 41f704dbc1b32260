/*
 * Design-time property model for a popup-closing activity. It declares preferred buttons, an AI
 * toggle, an appear timeout, an input exception and a handled-state output. Attributes on each
 * property set its localized label, description, category and layout. Initialization first runs
 * PropertyInitialization on this instance, then hands off to the base model initialization.
 */
using System;
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

internal class ClosePopupViewModel: DesignPropertiesViewModel
{
    #region Properties

    [LocalizedDisplayName(nameof(Resources.PropertyPopupPreferredButtons))]
    [LocalizedDescription(nameof(Resources.PropertyPopupPreferredButtonsDescription))]
    [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 0, ColumnIdx = 0, Placeholder = nameof(Resources.PropertyPopupPreferredButtonsPlaceholder))]
    public DesignInArgument<string[]> PreferredButtons { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyPopupEnableAI))]
    [LocalizedDescription(nameof(Resources.PropertyPopupEnableAIDescription))]
    [DesignProperty(IsPrincipal = true)]
    public DesignProperty<bool> EnableAI { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryTimings))]
    [LocalizedDisplayName(nameof(Resources.PropertyPopupAppearTimeout))]
    [LocalizedDescription(nameof(Resources.PropertyPopupAppearTimeoutDescription))]
    [DesignProperty(IsVisible = true)]
    [WidgetType("PlainNumber")]
    public DesignInArgument<double> PopupAppearTimeout { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyPopupDetectedException))]
    [LocalizedDescription(nameof(Resources.PropertyPopupDetectedExceptionDescription))]
    [DesignProperty(IsVisible = true)]
    public DesignInArgument<Exception> PopupException { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyPopupHandled))]
    [LocalizedDescription(nameof(Resources.PropertyPopupHandledDescription))]
    [DesignProperty(IsVisible = true)]
    public DesignOutArgument<NPopupHandleState> PopupHandled { get; set; }

    #endregion

    public ClosePopupViewModel(IDesignServices services) : base(services) {}

    protected override ValueTask InitializeModelAsync()
    {
        // This runs before the base initialization, and the base's ValueTask is returned to the
        // caller without being awaited here.
        PropertyInitialization.Initialize(this);
        return base.InitializeModelAsync();
    }
}
