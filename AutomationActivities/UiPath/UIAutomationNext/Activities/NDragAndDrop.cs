/*
 * Drag-and-drop UI automation activity that finds two elements and then hands both to the activity
 * action service: the source through the inherited Target, and the destination through
 * DestinationTarget. ExecuteAsync builds a runtime context for each element and gathers mouse,
 * key, delay and offset settings into one DragAndDropData object. It then searches for the source
 * and the destination in that order and calls DragAndDropAsync. The destination has its own scope
 * identity, reached through DestinationScopeIdentityKey, so it can be looked up in a different
 * scope than the source. GetObjectReferences reports the references of both targets together.
 */
using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Attributes;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
	[ActivityType(SelectionActivityType.DragAndDrop)]
	[LocalizedActivityCategory]
	[LocalizedDisplayName(nameof(Resources.ActivityNameDragAndDrop))]
	[LocalizedDescription(nameof(Resources.ActivityDescriptionDragAndDrop))]
	public class NDragAndDrop : TargetBase
	{
		#region Scope Identities Keys
		/// <summary>
		/// GetScopeIdentityByKey matches this key to return the destination's scope properties; any
		/// other key is passed to the base class.
		/// </summary>
		public const string DestinationScopeIdentityKey = "Destination";
		#endregion

		public NDragAndDrop() : this(null)
		{
		}

		#region Constructors

		internal NDragAndDrop(IServiceResolver serviceResolver) : base(serviceResolver)
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a combination of keyboard keys that have to be hold while the action is being executed.
		/// </summary>
		[LocalizedCategory(nameof(Resources.CategoryOptions))]
		[LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
		[LocalizedDescription(nameof(Resources.PropertyKeyModifiersDescription))]
		[DefaultValue(null)]
		public InArgument<NKeyModifiers> KeyModifiers { get; set; }

		/// <summary>
		/// Gets or sets the mouse button that is used by the action.
		/// </summary>
		[LocalizedCategory(nameof(Resources.CategoryInput))]
		[LocalizedDisplayName(nameof(Resources.PropertyMouseButton))]
		[LocalizedDescription(nameof(Resources.PropertyMouseButtonDescription))]
		[DefaultValue(null)]
		public InArgument<NMouseButton> MouseButton { get; set; }

		/// <summary>
		///  Gets or sets how the cursor will move to the target.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory(nameof(Resources.CategoryInput))]
		[LocalizedDisplayName(nameof(Resources.PropertyCursorMotionType))]
		[LocalizedDescription(nameof(Resources.PropertyCursorMotionTypeDescription))]
		[DefaultValue(null)]
		public InArgument<CursorMotionType> CursorMotionType { get; set; }

		/// <summary>
		/// Gets or sets the destination for the drag and drop action.
		/// </summary>
		[LocalizedCategory(nameof(Resources.CategoryInput))]
		[LocalizedDisplayName(nameof(Resources.PropertyDestinationTarget))]
		[LocalizedDescription(nameof(Resources.PropertyDestinationTargetDescription))]
		[DefaultValue(null)]
		public virtual TargetAnchorable DestinationTarget { get; set; }

		/// <summary>
		/// Together with DestinationInScope, this feeds both the destination ScopeIdentity and the
		/// destination runtime context built in ExecuteAsync.
		/// </summary>
		[Browsable(false)]
		[ScopeIdentifier]
		[DefaultValue(null)]
		public string DestinationScopeIdentifier { get; set; }

		[Browsable(false)]
		[DefaultValue(null)]
		public InArgument<object> DestinationInScope { get; set; }

		/// <summary>
		/// Gets or sets the flag indicating whether the targeted element should be hovered before dragging.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory(nameof(Resources.CategoryOptions))]
		[LocalizedDisplayName(nameof(Resources.PropertyHoverSource))]
		[LocalizedDescription(nameof(Resources.PropertyHoverSourceDescription))]
		[DefaultValue(null)]
		public InArgument<bool> UseSourceHover { get; set; }

		/// <summary>
		/// Gets or sets the interval, in milliseconds, that is waited after each action (one action for each target).
		/// </summary>
		[LocalizedCategory(nameof(Resources.CategoryOptions))]
		[LocalizedDisplayName(nameof(Resources.PropertyDelayBetweenActions))]
		[LocalizedDescription(nameof(Resources.PropertyDelayBetweenActionsDescription))]
		[DefaultValue(null)]
		public InArgument<double> DelayBetweenActions { get; set; }

		#endregion

		#region Protected Methods

		protected override void CacheMetadata(NativeActivityMetadata metadata)
		{
			base.CacheMetadata(metadata);

			// Resolve runs before the target's own CacheMetadata, so the arguments registered are
			// those of the resolved target; the null-conditional call skips registration when no
			// destination is set.
			DestinationTarget = Resolve(DestinationTarget);
			DestinationTarget?.CacheMetadata(metadata, nameof(DestinationTarget));
		}

		#endregion

		#region ScopeAware

		public override ScopeIdentity GetScopeIdentityByKey(string key)
		{
			if (key == DestinationScopeIdentityKey)
			{
				// The property names are returned as strings alongside the values, so whatever
				// consumes the identity can refer back to these two properties.
				return new ScopeIdentity
				{
					InScope = DestinationInScope,
					ScopeIdentifier = DestinationScopeIdentifier,
					InScopePropertyName = nameof(DestinationInScope),
					ScopeIdentifierPropertyName = nameof(DestinationScopeIdentifier)
				};
			}

			return base.GetScopeIdentityByKey(key);
		}

		#endregion

		#region Object Repository

		public override IReadOnlyList<string> GetObjectReferences()
		{
			return HasObjectReferences.GetReferences(Target, DestinationTarget);
		}

		#endregion

		#region Internal Methods

		internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
		{
			var run = PrepareRuntimeContext(context, cancellationToken);
			// The destination context takes its scope from the destination properties and sets
			// LoadActivityDefaultSettings to false; DelayAfter and the execute timeout used below
			// are read from the source context run instead.
			var destinationRun = PrepareRuntimeContext(
				context,
				new GetRuntimeContextRequest
				{
					Activity = this,
					Target = this.DestinationTarget,
					ScopeIdentifier = DestinationScopeIdentifier,
					InScope = DestinationInScope,
					LoadActivityDefaultSettings = false
				},
				cancellationToken);

			// A missing PointOffset, X or Y falls back to Center with a zero offset; for example,
			// a source with no PointOffset gives Center, 0, 0, and one with X = 10 and no Y gives
			// X = 10, Y = 0.
			var actionOptions = Target?.PointOffset;
			var destinationActionOptions = DestinationTarget?.PointOffset;

			var data = new DragAndDropData
			{
				Activity = this,
				DelayAfter = run.DelayAfter,
				CursorMotionType = this.CursorMotionType.Get<CursorMotionType>(context),
				KeyModifiers = this.KeyModifiers.Get<NKeyModifiers>(context),
				MouseButton = this.MouseButton.Get<NMouseButton>(context),
				DelayBetweenActions = this.DelayBetweenActions.GetAsMilliseconds(context),
				IsSourceHoverEnabled = this.UseSourceHover.Get<bool>(context),
				SourceOffsetPosition = actionOptions?.Position ?? NPosition.Center,
				SourceOffsetX = (float?)actionOptions?.X?.Get<int>(context) ?? 0,
				SourceOffsetY = (float?)actionOptions?.Y?.Get<int>(context) ?? 0,
				DestinationOffsetPosition = destinationActionOptions?.Position ?? NPosition.Center,
				DestinationOffsetX = (float?)destinationActionOptions?.X?.Get<int>(context) ?? 0,
				DestinationOffsetY = (float?)destinationActionOptions?.Y?.Get<int>(context) ?? 0,
			};

			ActivityStart(run, data);

			// Registers the destination as a secondary target on its own context before either
			// search runs.
			SetSecondaryTarget(destinationRun, DestinationTarget);

			// The source is searched before the destination; if a search result or its Target is
			// null, the node stays null here rather than causing an exception at this line.
			data.NodeX = (await SearchAsync(run, cancellationToken))?.Target?.UiNode;
			data.DestinationNode = (await SearchAsync(destinationRun, DestinationTarget, cancellationToken))?.Target?.UiNode;

			// The timeout comes only from the source context and is set after both searches have
			// finished.
			data.Timeout = run.GetExecuteTimeout();

			await ActivityActionService.Value.DragAndDropAsync(data, cancellationToken);

			// The result pairs the source run with the destination node, not with the source node.
			return new ActivityResult(run, data.DestinationNode);
		}

		#endregion
	}
}
