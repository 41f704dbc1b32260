/*
 * Drives the Check action on a target UI element. ExecuteAsync reads the chosen check mode and the
 * alter-if-disabled flag into a CheckData and reports the start, then searches for the target. It
 * then fills in the found node, the execute timeout and, for a computer-vision match, that match's
 * check flag before passing the data to the activity action service. The same CheckData object
 * travels through every step, so later steps see what earlier ones stored.
 */
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using System.Activities;
using System.ComponentModel;
using System.Drawing.Design;
using System.Threading;
using Activity = System.Activities.Activity;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Checks the state of the target element. Double-click to open the configuration menu.
    /// </summary>
    [ActivityType(SelectionActivityType.NCheck)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameCheck))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionCheck))]
    public class NCheck : TargetBase
    {
        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="NCheck"/> instance.
        /// </summary>
        public NCheck()
            : this(null)
        {
        }

        /// <summary>
        /// Reached from the public constructor with a null resolver; the resolver is handed to
        /// TargetBase unchanged.
        /// </summary>
        internal NCheck(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            // Default mode for a new activity; the constant is implicitly wrapped in an InArgument
            // and holds until the property is replaced.
            Action = NCheckType.EnableIfChecked;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the mode of the Check activity.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyAction))]
        [LocalizedDescription(nameof(Resources.PropertyActionDescription))]
        public InArgument<NCheckType> Action { get; set; }

        /// <summary>
        /// Gets or sets whether the element is altered even if it is disabled.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyAlterIfDisabled))]
        [LocalizedDescription(nameof(Resources.PropertyAlterIfDisabledDescription))]
        [NextArgumentSetting("AlterIfDisabled")]
        [DefaultValue(null)]
        public InArgument<bool> AlterIfDisabled { get; set; }

        #endregion Properties

        /// <summary>
        /// Order matters: the data is built and ActivityStart is called before the search, while
        /// the node and timeout are filled in only after it, so the action service receives a
        /// complete CheckData.
        /// </summary>
        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var data = new CheckData
            {
                Activity = this,
                CheckType = Action.Get(context),
                AlterIfDisabled = AlterIfDisabled.Get(context)
            };
            ActivityStart(runtimeContext, data);
            // The search result and its Target may be null, hence the null-conditional chain
            // below; in that case NodeX ends up null.
            var searchResult = await SearchAsync(runtimeContext, cancellationToken);

            // Only a computer-vision match supplies a check flag; other match kinds leave
            // CVCheckFlag at its default.
            if (searchResult?.Target?.ElementMatch is ICVElementMatch cvMatch)
            {
                data.CVCheckFlag = cvMatch.CheckFlag;
            }

            data.NodeX = searchResult?.Target?.UiNode;
            // The timeout comes from the runtime context after the search rather than from an
            // argument of this activity.
            data.Timeout = runtimeContext.GetExecuteTimeout();

            await ActivityActionService.Value.CheckAsync(data, cancellationToken);

            // The node returned is the same one handed to the action, so it is null when the
            // search found none.
            return new ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
