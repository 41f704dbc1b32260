using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Wizards
{
    /// <summary>   Settings for the execution of the run wizard method. </summary>
    [FeatureRequirement(Constants.WizardsV4)]
    public class RunWizardSettings
    {
        /// <summary>   Parameter to specify that the wizard supports proxy. </summary>
        public bool HasProxySequenceSupport { get; set; }
    }
}
