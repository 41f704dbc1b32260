/*
 * Reports an error for each activity target that is not linked to an existing Object Repository
 * entry while Studio enforces the repository. Validate sends application cards to a single check
 * and every other activity to four independent checks: the main target, a mouse scroll's searched
 * element, a drag-and-drop destination and a verify-execution target. A target counts as linked
 * only when its Reference is non-blank and the studio library service returns an object for it.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityValidators
{
    internal class ObjectRepositoryEnforcedValidator : IActivityValidator
    {
        private readonly IStudioService _studioService;

        public ObjectRepositoryEnforcedValidator(IStudioService studioService)
        {
            _studioService = studioService;
        }

        /// <summary>
        /// Validation is switched on only while the studio reports the Object Repository as
        /// enforced.
        /// </summary>
        public bool IsEnabled => _studioService.IsObjectRepositoryEnforced;

        public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
        {
            // Without a library service no reference can be resolved, so nothing is reported
            // instead of every target being flagged.
            if (_studioService?.LibraryService == null)
                return Enumerable.Empty<ActivityValidationMessage>();

            if (activity is NApplicationCard applicationCard)
                return ValidateApplication(applicationCard);

            return ValidateActivity(activity);
        }

        /// <summary>
        /// Iterator: the checks run lazily when the result is enumerated, and each enumeration
        /// repeats the library lookups. An activity can receive up to four errors, one per failed
        /// check, in this order.
        /// </summary>
        private IEnumerable<ActivityValidationMessage> ValidateActivity(Activity activity)
        {
            if (IsInvalidTargetBase(activity))
            {
                yield return ActivityValidationMessage.Error(UiPath_UIAutomationNext.ErrorObjectRepositoryEnforced);
            }    

            if (IsInvalidNMouseScrollSearchedElement(activity))
            {
                yield return ActivityValidationMessage.Error(string.Format(UiPath_UIAutomationNext.ErrorObjectRepositoryEnforcedTemplate, UiPath_UIAutomationNext.PropertySearchedElement));
            }

            if (IsInvalidNDragAndDropDestinationElement(activity))
            {
                yield return ActivityValidationMessage.Error(string.Format(UiPath_UIAutomationNext.ErrorObjectRepositoryEnforcedTemplate, UiPath_UIAutomationNext.PropertyDestinationTarget));
            }

            if (IsInvalidVerifyExecutionActivity(activity))
            {
                yield return ActivityValidationMessage.Error(string.Format(UiPath_UIAutomationNext.ErrorObjectRepositoryEnforcedTemplate, UiPath_UIAutomationNext.PropertyVerifyExecution));
            }
        }

        private IEnumerable<ActivityValidationMessage> ValidateApplication(NApplicationCard applicationCard)
        {
            // A card whose element comes from InUiElement is not checked; otherwise a set
            // TargetApp must be linked, and a null TargetApp passes.
            if (applicationCard.InUiElement.IsEmptyOrDefault() && 
                applicationCard.TargetApp != null &&
                !IsLinkedToObjectRepository(applicationCard.TargetApp))
            {
                yield return ActivityValidationMessage.Error(UiPath_UIAutomationNext.ErrorObjectRepositoryEnforced);
            }
        }

        private bool IsInvalidTargetBase(Activity activity)
        {
            // A null Target passes, and activities whose options report no Object Repository
            // support are exempt.
            return activity is ITargetBase { Target: not null } targetBase &&
                   IsObjectRepositorySupported(targetBase) && 
                   !IsLinkedToObjectRepository(targetBase.Target);
        }

        private bool IsInvalidVerifyExecutionActivity(Activity activity)
        {
            if (activity is IVerifyExecutionActivity verifyExecutionActivity)
            {
                return verifyExecutionActivity.VerifyOptions?.Target != null && 
                       !IsLinkedToObjectRepository(verifyExecutionActivity.VerifyOptions.Target);
            }

            return false;
        }

        private bool IsInvalidNMouseScrollSearchedElement(Activity activity)
        {
            if (activity is NMouseScroll nMouseScroll)
            {
                return nMouseScroll.SearchedElement?.Target != null && 
                       !IsLinkedToObjectRepository(nMouseScroll.SearchedElement.Target);
            }

            return false;
        }

        private bool IsInvalidNDragAndDropDestinationElement(Activity activity)
        {
            return activity is NDragAndDrop nDragAndDrop &&
                   nDragAndDrop.DestinationTarget != null &&
                   !IsLinkedToObjectRepository(nDragAndDrop.DestinationTarget);
        }

        /// <summary>
        /// A blank reference counts as not linked, so the callers report an error. The async lookup
        /// runs on the thread pool and is blocked on through Result. Any failure, including a
        /// lookup exception wrapped in AggregateException, is traced and also treated as not
        /// linked.
        /// </summary>
        private bool IsLinkedToObjectRepository(IObjectReference target)
        {
            var reference = target.Reference;
            if (string.IsNullOrWhiteSpace(reference))
                return false;
            try
            {
                return Task<LibraryObject?>
                    .Run(() => _studioService!.LibraryService.GetObject(reference, CancellationToken.None))
                    .Result != null;
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return false;
            }
        }

        private static bool IsObjectRepositorySupported(ITargetBase targetBase)
        {
            var options = targetBase.GetActivityOptions();
            return options.IsObjectRepositorySupported;
        }
    }
}
