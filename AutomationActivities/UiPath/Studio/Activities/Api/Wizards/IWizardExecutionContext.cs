using System;
using System.Activities.Presentation.Model;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Wizards
{
    /// <summary>
    /// Interface that groups the wizard helpers that can access the Model Item
    /// </summary>
    /// <seealso cref="IDisposable" />
    [FeatureRequirement(FeaturesSupport.WizardsV3)]
    public interface IWizardExecutionContext : IDisposable
    {
        /// <summary>
        /// Get the workflow modelItem where the wizard will be inserted
        /// If this method is overridden (default implementation) in a derived class then the method throws a default <see cref="InvalidOperationException" />
        /// </summary>
        /// <returns>The wizard's insertion workflow modelItem</returns>
        ModelItem GetInsertionContainer();

        /// <summary>
        /// Initializes this instance if the method is overridden.
        /// </summary>
        void Initialize();
    }
}
