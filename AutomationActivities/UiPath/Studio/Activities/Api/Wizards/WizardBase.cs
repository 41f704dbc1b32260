/*
 * Holds the delegates a wizard exposes: a synchronous RunWizard that builds one Activity, and
 * asynchronous variants that take an execution context and report either a success flag or a
 * collection of activities. The newest variant also receives a string-to-object parameter
 * dictionary, and RunWizardSettings carries extra run options such as proxy sequence support.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Wizards
{
    public class WizardBase
    {
        public Func<Activity> RunWizard { get; set; }

        [FeatureRequirement(Constants.WizardsV3)]
        [Obsolete("This api surface is not yet stable and supported. Please do not use it")]
        [NotStable]
        public Func<IWizardExecutionContext, Task<bool>> RunWizardWithContainerAsync { get; set; }

        [FeatureRequirement(Constants.WizardsV3)]
        [Obsolete("This api surface is not yet stable and supported. Please do not use it")]
        public Func<IWizardExecutionContext, Task<IReadOnlyCollection<Activity>>> RunWizardAsync { get; set; }

        [FeatureRequirement(Constants.WizardsV4)]
        public RunWizardSettings RunWizardSettings { get; set; }

        [FeatureRequirement(Constants.WizardsV7)]
        public Func<IWizardExecutionContext, IDictionary<string, object>, Task<bool>> RunWizardWithRootContainerAndParametersAsync { get; set; }
    }
}
