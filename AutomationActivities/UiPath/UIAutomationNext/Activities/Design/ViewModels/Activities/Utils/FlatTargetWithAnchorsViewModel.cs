/*
 * Keeps a set of flat designer properties in sync with the target held by a target preview view
 * model, in both directions. Initialize subscribes to the preview model's PropertyChanged event
 * and registers rules on the activity view model. Edits to the selectors, visibility,
 * wait-for-ready, responsiveness, search steps and offset point are then written into the target's
 * model item. Whenever the preview's Target changes, UpdateTargetInternal runs on the dispatcher
 * and reloads every value and visibility flag from the new target. Indication goes through
 * IndicateInScope, which selects a scope and delegates to the activity view model. The
 * offset-point and container toggles remember the offset or target they remove, so switching back
 * restores it.
 */
using System.Activities;
using System.Activities.DesignViewModels;
using System.Activities.Presentation.Model;
using System.Activities.ViewModels;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using static UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base.BaseActivityViewModel;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils
{
	internal class FlatTargetWithAnchorsViewModel : FlatTargetViewModel
	{
		/// <summary>
		/// Static, so it is shared by every instance: while one indication is awaiting, a second
		/// request from any flat target view model returns false.
		/// </summary>
		private static bool s_isIndicating;
		private readonly string _scope;
		private readonly TargetActivityViewModel _viewModel;
		/// <summary>
		/// Holds the offset removed when the offset point is disabled, so re-enabling can put the
		/// same offset back; UpdateTargetInternal clears it so it never carries over to a different
		/// target.
		/// </summary>
		private PointOffset _oldPointOffset;
		/// <summary>
		/// Holds the target removed when the container is switched to EntirePage;
		/// OnTargetContainerChanged restores it when a specific container is chosen again.
		/// </summary>
		private ITargetAnchorable _oldContainerTarget;
		/// <summary>
		/// Captured at the end of Initialize and ANDed with DisplayOptions.IsVisible on each
		/// refresh, so display options can hide the repository widget but can never show it if it
		/// started hidden.
		/// </summary>
		private bool _objectRepositoryTargetInitState;

		public IPortableTargetPreviewViewModel TargetPreviewViewModel { get; }

		public TargetDisplayOptions DisplayOptions { get; set; } = new TargetDisplayOptions();

		internal string TargetIndicateLabel { get; set; } = Properties.UiPath_UIAutomationNext.TargetMenuIndicateNoShortcut;

		internal string TargetEditLabel { get; set; } = Properties.UiPath_UIAutomationNext.TargetMenuEditNoShortcut;

		public FlatTargetWithAnchorsViewModel(string scope, IPortableTargetPreviewViewModel targetPreviewViewModel, TargetActivityViewModel viewModel)
		{
			TargetPreviewViewModel = targetPreviewViewModel;
			_scope = scope;
			_viewModel = viewModel;
		}

		public ActivityMenuItem Edit { get; set; }

		public FlatAnchorViewModel Anchor0 { get; set; }

		public FlatAnchorViewModel Anchor1 { get; set; }

		public FlatAnchorViewModel Anchor2 { get; set; }

		public DesignProperty<ScopeInfo> ApplicationScopeSelector { get; set; }

		public DesignProperty<TargetContainerType> TargetContainer { get; set; }

		public DesignProperty IndicateTarget { get; set; }

		public DesignProperty<string> TargetImage { get; set; }

		public DesignProperty<string> ObjectRepositoryTarget { get; set; }

		public DesignProperty<WebTargetSearchSteps> SearchSteps { get; set; }

		public DesignInArgument<string> ScopeSelector { get; set; }

		public DesignInArgument<string> FullSelector { get; set; }

		public DesignInArgument<string> FuzzySelector { get; set; }

		public DesignProperty<NElementVisibility> VisibilityProp { get; set; }

		public DesignProperty<bool> IsResponsiveProp { get; set; }

		public DesignProperty<bool> EnableOffsetPoint { get; set; }

		public DesignInArgument<NWaitForReady> WaitForReadyProp { get; set; }

		public DesignProperty<NPosition> AnchoringPoint { get; set; }

		public DesignInArgument<int> OffsetX { get; set; }

		public DesignInArgument<int> OffsetY { get; set; }

		public void UpdatePropertiesFromTarget()
		{
			// Runs the refresh through the activity view model's dispatcher, so the design
			// property writes happen there; the Target change handler also calls this.
			_viewModel.Dispatcher.Invoke(UpdateTargetInternal);
		}

		public void OnEnableOffsetPointChanged()
		{
			bool isVisible = EnableOffsetPoint.Value;
			ShowOffsetPointProps(isVisible);

			var target = TargetPreviewViewModel.Target;
			// Disabling saves the current offset before clearing it, e.g. Center with X=5 and
			// Y=-3; re-enabling gives the target that same object back and reloads 5 and -3.
			// Re-enabling with nothing saved leaves the target's offset as it is.
			if (!isVisible)
			{
				_oldPointOffset = target?.PointOffset;

				if (target is not null)
				{
					target.PointOffset = null;
				}
			}
			else
			{
				if (_oldPointOffset is not null)
				{
					if (target is not null)
					{
						target.PointOffset = _oldPointOffset;
					}

					_oldPointOffset = null;
				}
			}

			// With the point disabled, the target's offset is now null, so the fields reset to
			// Center, 0 and 0.
			LoadOffsetPointProps(target?.PointOffset);
		}

		public void OnOffsetPointPropsChanged()
		{
			if (TargetPreviewViewModel.Target == null)
			{
				return;
			}

			// Builds a fresh offset from the three fields, or null when the point is disabled. It
			// is set on the in-memory target and also through the target's model item.
			var pointOffset = !EnableOffsetPoint.Value ? null : new PointOffset
			{
				Position = AnchoringPoint.Value,
				X = OffsetX.Value,
				Y = OffsetY.Value
			};

			TargetPreviewViewModel.Target!.PointOffset = pointOffset;
			OnTargetPropUpdated(p => p.SetValue(nameof(TargetPreviewViewModel.Target.PointOffset), pointOffset));
		}

		/// <summary>
		/// TargetImage, IndicateTarget, ObjectRepositoryTarget and the other design properties must
		/// be set before this runs; only TargetContainer, ApplicationScopeSelector,
		/// WaitForReadyProp and the anchors are null-checked.
		/// </summary>
		public void Initialize()
		{
			TargetPreviewViewModel.PropertyChanged += TargetPreviewViewModelOnPropertyChanged;
			if (TargetContainer != null)
			{
				// The container defaults to SpecificContainer when a target already exists. The
				// target widgets are ordered right after the container dropdown, and the indicate
				// button starts hidden until UpdateTargetInternal decides.
				TargetContainer.Value = TargetPreviewViewModel.HasTarget ? TargetContainerType.SpecificContainer : TargetContainerType.EntirePage;
				TargetImage.OrderIndex = TargetContainer.OrderIndex+1;
				IndicateTarget.OrderIndex = TargetContainer.OrderIndex+1;
				ObjectRepositoryTarget.OrderIndex = TargetContainer.OrderIndex+1;
				IndicateTarget.IsVisible = false;
				_viewModel.RegisterRuleForProperty(TargetContainer, OnTargetContainerChanged, _scope + "_TargetContainer");
			}

			// IndicateTarget is rendered as a button holding a placeholder value; the rule
			// registered for it below starts indication in the selected scope.
			IndicateTarget.Value = new object();
			IndicateTarget.Converter = ButtonWidgetTypeConverter.Instance;

			// Builds the menu once with the current scopes; UpdateApplicationScopeSelection
			// rebuilds it after refreshing them.
			UpdateTargetImageMenuItems();

			if (ApplicationScopeSelector != null)
			{
				_viewModel.RegisterRuleForProperty(ApplicationScopeSelector, () => UpdateSelectedScope(ApplicationScopeSelector?.Value?.Guid), "() => UpdateSelectedScope(ApplicationScopeSelector?.Value?.Guid)");
			}

			_viewModel.RegisterRuleForProperty(IndicateTarget, () => IndicateInScope(ApplicationScopeSelector?.Value?.Guid), _scope + "_IndicateTarget");
			_viewModel.RegisterRuleForProperty(EnableOffsetPoint, OnEnableOffsetPointChanged, _scope + "_EnableOffsetPoint");
			// One rule covers all three offset fields, and any of them rebuilds the whole offset.
			_viewModel.RegisterRuleFor(
				Props(AnchoringPoint, OffsetX, OffsetY),
				OnOffsetPointPropsChanged,
				_scope+"_AnchoringPoint"
			);

			// Each of these rules writes the edited value into the target's model item under the
			// matching TargetAnchorable property name; OnTargetPropUpdated drops the write when
			// there is no model item.
			_viewModel.RegisterRuleForProperty(ScopeSelector, () =>
			{
				OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.ScopeSelectorArgument), ScopeSelector.Value));
			}, _scope + "_ScopeSelector");

			_viewModel.RegisterRuleForProperty(FullSelector, () =>
			{
				OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.FullSelectorArgument), FullSelector.Value));
			}, _scope + "_FullSelector");

			_viewModel.RegisterRuleForProperty(FuzzySelector, () =>
			{
				OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.FuzzySelectorArgument), FuzzySelector.Value));
			}, _scope + "_FuzzySelector");

			_viewModel.RegisterRuleForProperty(SearchSteps, OnSearchStepsUpdated, _scope + "_SearchSteps");

			_viewModel.RegisterRuleForProperty(VisibilityProp, () =>
			{
				OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.Visibility), VisibilityProp.Value));
			}, _scope + "_VisibilityProp");

			if (WaitForReadyProp != null)
			{
				_viewModel.RegisterRuleForProperty(WaitForReadyProp, () =>
				{
					OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.WaitForReadyArgument), WaitForReadyProp.Value));
				}, _scope + "_WaitForReadyProp");
			}

			_viewModel.RegisterRuleForProperty(IsResponsiveProp, () =>
			{
				OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.IsResponsive), IsResponsiveProp.Value));
			}, _scope + "_IsResponsiveProp");

			// The anchors share this instance's preview model, scope key and activity view model.
			Anchor0?.Initialize(TargetPreviewViewModel, _scope, _viewModel);
			Anchor1?.Initialize(TargetPreviewViewModel, _scope, _viewModel);
			Anchor2?.Initialize(TargetPreviewViewModel, _scope, _viewModel);
			UpdateApplicationScopeSelection(_viewModel.Dispatcher);
			_objectRepositoryTargetInitState = ObjectRepositoryTarget.IsVisible;
		}

		internal void UpdateApplicationScopeSelection(IViewModelDispatcher dispatcher)
		{
			// Does nothing unless scope selection is allowed and a scope dropdown exists.
			if (!DisplayOptions.CanSelectScope || ApplicationScopeSelector == null)
			{
				return;
			}

			TargetPreviewViewModel.UpdateUIAutomationScopes();
			UpdateTargetImageMenuItems();

			var scopes = TargetPreviewViewModel.Scopes.Select<IUIAutomationScopeDesignInfo, ScopeInfo>(ScopeInfo.FromUiScopeInfo).ToList();
			// Keeps the dropdown's current choice and falls back to the preview's current scope.
			var currentSelection = ApplicationScopeSelector.Value?.Guid ?? TargetPreviewViewModel.CurrentScope?.ScopeGuid;

			dispatcher.Invoke(() =>
			{
				ApplicationScopeSelector.DataSource = new DataSourceBuilder<ScopeInfo>()
					.WithId(scope => scope.Id)
					.WithLabel(scope => scope.Label)
					.WithData(scopes)
					.Build();
				// Reselects the previous scope if it is still listed, otherwise the first one, or
				// null when the list is empty. The dropdown is read-only with fewer than two
				// scopes.
				ApplicationScopeSelector.Value = scopes.Find(si => si.Guid == currentSelection)
												 ?? scopes.FirstOrDefault();
				ApplicationScopeSelector.IsReadOnly = scopes.Count < 2;
				UpdateApplicationScopeVisibility();
				UpdateSelectedScope(ApplicationScopeSelector.Value?.Guid);
			});
		}

		internal Task<bool> Indicate(IndicateMode mode = IndicateMode.Default)
		{
			return IndicateInScope(ApplicationScopeSelector?.Value?.Guid, mode);
		}

		private void UpdateTargetImageMenuItems()
		{
			// Menu actions go on the repository widget when it is visible, else on the image;
			// clearing first keeps repeated calls from duplicating entries.
			var prop = ObjectRepositoryTarget.IsVisible ? ObjectRepositoryTarget : TargetImage;
			prop.ClearMenuActions();

			if (TargetPreviewViewModel.Target == null)
			{
				return;
			}

			var scopes = TargetPreviewViewModel.Scopes;
			// With scope selection off or at most one scope, a single Indicate entry is bound to
			// the first scope's guid, or null when there is none. Otherwise each scope gets an
			// entry labelled with its display name and clamped to 40 characters. When Scopes is
			// null and selection is allowed, the comparison is false and the loop adds nothing.
			if (!DisplayOptions.CanSelectScope || scopes?.Count <= 1)
			{
				var scopeId = scopes?.FirstOrDefault()?.ScopeGuid;
				prop.AddMenuAction(new ActivityMenuItem(id: "IndicateTarget-" + scopeId, TargetIndicateLabel)
				{
					Clicked = item => IndicateInScope(item["ScopeId"]),
					["ScopeId"] = scopeId
				});
			}
			else
			{
				foreach (var scope in scopes ?? Enumerable.Empty<IUIAutomationScopeDesignInfo>())
				{
					var label = Properties.UiPath_UIAutomationNext.TargetMenuIndicateIn2 + " " +  scope.DisplayName;
					label = label.Clamp(40);
					prop.AddMenuAction(new ActivityMenuItem(id: "EditTarget-" + scope.ScopeGuid, label)
					{
						Clicked = item => IndicateInScope(item["ScopeId"]),
						["ScopeId"] = scope.ScopeGuid
					});
				}
			}

			// The Edit entry is always added; it indicates in Edit mode with a null scope guid,
			// and display options decide whether it is visible.
			prop.AddMenuAction(new ActivityMenuItem(id: "EditTarget", TargetEditLabel)
			{
				Clicked = _ => IndicateInScope(null, IndicateMode.Edit),
				IsVisible = DisplayOptions.IsVisible
			});
		}

		private void UpdateTargetInternal()
		{
			// A target that is not a TargetAnchorable is treated here as no target.
			TargetAnchorable target = TargetPreviewViewModel.Target as TargetAnchorable;

			UpdateTargetImageMenuItems();

			UpdateApplicationScopeVisibility();
			ObjectRepositoryTarget.IsVisible = _objectRepositoryTargetInitState && DisplayOptions.IsVisible;

			ScopeSelector.Value = target?.ScopeSelectorArgument;
			// Detail fields are shown only when display options allow details and a target exists.
			ScopeSelector.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;
			FullSelector.Value = target?.FullSelectorArgument;
			FullSelector.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;
			FuzzySelector.Value = target?.FuzzySelectorArgument;
			FuzzySelector.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;

			if (WaitForReadyProp != null)
			{
				WaitForReadyProp.Value = target?.WaitForReadyArgument;
				WaitForReadyProp.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;
			}

			IsResponsiveProp.Value = target?.IsResponsive ?? false;
			IsResponsiveProp.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;

			VisibilityProp.Value = target?.Visibility ?? default(NElementVisibility);
			VisibilityProp.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;

			// Search steps are cast between the runtime and web enums; OnSearchStepsUpdated casts
			// them back.
			SearchSteps.Value = target != null ? (WebTargetSearchSteps)target.SearchSteps : default(WebTargetSearchSteps);
			SearchSteps.IsVisible = DisplayOptions.CanShowTargetDetails && target != null;

			FlatTargetViewModel.UpdateSelectorVisibility(SearchSteps.IsVisible, FullSelector, FuzzySelector, SearchSteps.Value);

			_oldPointOffset = null;
			var offsetPoint = target?.PointOffset;
			// The checkbox reflects whether the target has a non-empty offset. It is shown only
			// when offsets are allowed and a target exists, and the fields need both conditions
			// plus a stored offset; e.g. an offset with CanHaveOffsetPoint false leaves the
			// checkbox checked but hidden.
			var isPointOffsetAvailable = !offsetPoint.IsNullOrEmpty();
			var enableOffsetPoint = DisplayOptions.CanHaveOffsetPoint && target != null;
			EnableOffsetPoint.Value = isPointOffsetAvailable;
			EnableOffsetPoint.IsVisible = enableOffsetPoint;
			ShowOffsetPointProps(enableOffsetPoint && isPointOffsetAvailable);
			LoadOffsetPointProps(offsetPoint);

			// The indicate button appears only without a target and the screenshot only with one;
			// neither appears while the repository widget is shown or display options hide the
			// target.
			var indicateTargetVisibility = !ObjectRepositoryTarget.IsVisible && DisplayOptions.IsVisible && target == null;
			IndicateTarget.IsVisible = indicateTargetVisibility;
			TargetImage.Value = target?.InformativeScreenshot;
			TargetImage.IsVisible = !ObjectRepositoryTarget.IsVisible && DisplayOptions.IsVisible && target != null && !IndicateTarget.IsVisible;

			ObjectRepositoryTarget.Value = target?.InformativeScreenshot;

			// An EntirePage container overrides the visibility computed above, so all target widgets
			// stay hidden.
			if (TargetContainer != null && TargetContainer.Value == TargetContainerType.EntirePage)
			{
				IndicateTarget.IsVisible = false;
				TargetImage.IsVisible = false;
				ObjectRepositoryTarget.IsVisible = false;
			}

			// Each anchor is refreshed from the matching target anchor, or null when there is no
			// target.
			Anchor0?.UpdateAnchor(DisplayOptions.CanShowTargetDetails, target?.Anchor0);
			Anchor1?.UpdateAnchor(DisplayOptions.CanShowTargetDetails, target?.Anchor1);
			Anchor2?.UpdateAnchor(DisplayOptions.CanShowTargetDetails, target?.Anchor2);
		}

		private void UpdateApplicationScopeVisibility()
		{
			if (ApplicationScopeSelector == null)
			{
				return;
			}

			// Shown only when selection is allowed, there are at least two scopes, and either no
			// target exists yet or a container dropdown is present.
			ApplicationScopeSelector.IsVisible = DisplayOptions.CanSelectScope && TargetPreviewViewModel.Scopes.Count > 1 && (!TargetPreviewViewModel.HasTarget || TargetContainer != null);
		}

		internal void UpdateIndicateButton(InArgument<string> targetAppSelector)
		{
			// A null application selector makes the indicate button and repository widget
			// read-only, each with a tooltip explaining why.
			var isIndicateReadonly = targetAppSelector is null;
			IndicateTarget.IsReadOnly = isIndicateReadonly;
			IndicateTarget.Tooltip = isIndicateReadonly ? Properties.UiPath_UIAutomationNext.PropertyIndicateTargetDisabled : null;
			ObjectRepositoryTarget.IsReadOnly = isIndicateReadonly;
			ObjectRepositoryTarget.Tooltip = isIndicateReadonly ? Properties.UiPath_UIAutomationNext.PropertyIndicateTargetDisabled : null;
		}

		private async Task<bool> IndicateInScope(string scopeGuid, IndicateMode mode = IndicateMode.Default)
		{
			// Another indication in progress makes this return false at once. The flag is reset in
			// finally, so an exception from OnIndicateTarget does not block later indications.
			if (s_isIndicating)
			{
				return false;
			}

			s_isIndicating = true;
			// Records this instance as the active flat target and switches scope before the
			// awaited call.
			_viewModel.ActiveFlatTargetViewModel = this;
			UpdateSelectedScope(scopeGuid);
			try
			{
				return await _viewModel.OnIndicateTarget(mode);
			}
			finally
			{
				s_isIndicating = false;
			}
		}

		private void UpdateSelectedScope(string scopeGuid)
		{
			// An unknown or null guid yields a null scope, which is still passed to ChangeScope.
			// The indicate button is updated only when the scope's model item currently holds an
			// NApplicationCard.
			var newScope = TargetPreviewViewModel.Scopes.FirstOrDefault(s => s.ScopeGuid == scopeGuid);
			TargetPreviewViewModel.ChangeScope(newScope);
			var applicationCard = newScope?.ScopeModelItem?.GetCurrentValue() as NApplicationCard;
			if (applicationCard != null)
			{
				UpdateIndicateButton(applicationCard.TargetApp?.Selector);
			}
		}

		private void OnSearchStepsUpdated()
		{
			// Writes the value back as TargetSearchSteps, then recomputes which selector fields
			// the new search steps leave visible.
			OnTargetPropUpdated(p => p.SetValue(nameof(UiPath.UIAutomationNext.Activities.TargetAnchorable.SearchSteps), (UiPath.UIAutomationNext.Enums.TargetSearchSteps)SearchSteps.Value));
			FlatTargetViewModel.UpdateSelectorVisibility(SearchSteps.IsVisible, FullSelector, FuzzySelector, SearchSteps.Value);
		}

		private void LoadOffsetPointProps(PointOffset offsetPoint)
		{
			// A missing offset loads as Center with X and Y of 0.
			AnchoringPoint.Value = offsetPoint?.Position ?? NPosition.Center;
			OffsetX.Value = offsetPoint?.X ?? 0;
			OffsetY.Value = offsetPoint?.Y ?? 0;
		}

		private void ShowOffsetPointProps(bool isVisible)
		{
			AnchoringPoint.IsVisible = isVisible;
			OffsetX.IsVisible = isVisible;
			OffsetY.IsVisible = isVisible;
		}

		private void TargetPreviewViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of Target triggers a refresh; other preview properties are ignored.
			if (e.PropertyName == nameof(TargetPreviewViewModel.Target))
			{
				UpdatePropertiesFromTarget();
			}
		}

		private void OnTargetPropUpdated(System.Action<ModelItem> callback)
		{
			// Edits made while the preview has no target model item are silently dropped.
			var targetModel = TargetPreviewViewModel.GetTargetModelItem();
			if (targetModel == null)
			{
				return;
			}

			callback(targetModel);
		}

		private void OnTargetContainerChanged()
		{

			// The cast throws if the preview model is not a BaseTargetPreviewViewModel.
			// indicateWidgetEnabled chooses between the repository widget and the plain image or
			// indicate button.
			var viewModel = (BaseTargetPreviewViewModel)TargetPreviewViewModel;
			bool indicateWidgetEnabled = viewModel.IsORSupported() && _viewModel.IsObjectRepositoryWidgetSupported();

			// No Target
			if (TargetContainer.Value == TargetContainerType.EntirePage)
			{
				// If no target is set, then store the old target and erase it
				if (viewModel.HasTarget)
				{
					_oldContainerTarget = viewModel.Target;
					viewModel.UpdateTarget(null);
				}

				IndicateTarget.IsVisible = false;
				TargetImage.IsVisible = false;
				ObjectRepositoryTarget.IsVisible = false;

				return;
			}

			// Has Target
			ObjectRepositoryTarget.IsVisible = indicateWidgetEnabled;

			// If a target was set previously, restore it
			if (_oldContainerTarget is not null)
			{
				// When the saved target is restored, the screenshot is shown only if the
				// repository widget is not used.
				viewModel.UpdateTarget(_oldContainerTarget);

				TargetImage.IsVisible = !indicateWidgetEnabled;
				_oldContainerTarget = null;
				return;
			}

			// If no target was preserved, consider that its default state
			TargetImage.IsVisible = false;
			// With nothing to restore, only the indicate button is offered, and only when the
			// repository widget is not used.
			IndicateTarget.IsVisible = !indicateWidgetEnabled;
		}
	}
}
