/*
 * Selection custom data carrying runtime search, validation and object repository results, and
 * recording which of the first two were assigned, so a consumer can tell a set value, even null,
 * from one never provided.
 */
using System.Collections.Generic;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class SelectionChangesCustomData : ISelectionCustomData
    {
        private IValidationResult _validationResult;
        private ISearchResult _runtimeSearchResult;

        public ISearchResult RuntimeSearchResult
        {
            get => _runtimeSearchResult;
            set
            {
                _runtimeSearchResult = value;
                IsRuntimeUpdated = true;
            }
        }

        public IValidationResult ValidationResult
        {
            get => _validationResult;
            set
            {
                _validationResult = value;
                IsValidationUpdated = true;
            }
        }

        public IReadOnlyCollection<ObjectWithTargetContent> ObjectRepositoryResult { get; set; }

        /// <summary>
        /// Set once the setter runs and never reset; assigning null still makes it true.
        /// </summary>
        public bool IsRuntimeUpdated { get; private set; }
        public bool IsValidationUpdated { get; private set; }
    }
}
