using System;
using System.Collections.Generic;
using System.Activities;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Locations
{
    /// <summary>
    /// Hosts that lack VariableServiceV1 do not expose this service. Members tagged
    /// VariableServiceV2 need that newer feature as well, so callers should check for it before
    /// use.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.VariableServiceV1)]
    public interface IVariableService : ILocationValidationService
    {
        /// <summary>
        /// Returns all global variables from the global scope of the project.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.VariableServiceV2)]
        IEnumerable<GlobalVariableInfo> GetGlobalVariables();

        /// <summary>
        /// Gets all the variables visible in the scope of the activity.
        /// </summary>
        /// <param name="anchor">The activity from which the scope is relative.</param>
        /// <param name="filter">A filter function that receives the type of the variable. If it's false, the variable is excluded from the result.</param>
        IEnumerable<VariableInfo> GetVariables(Activity anchor, Func<Type, bool> filter = null);

        /// <summary>
        /// Sets a default value for a variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="expression">The default value expression.</param>
        /// <returns>Modified variable.</returns>
        VariableInfo SetDefaultValue(VariableInfo variable, string expression);

        /// <summary>
        /// Updates the name of the variable.
        /// </summary>
        /// <param name="variable">The variable being updated.</param>
        /// <param name="newName">The new name of the variable.</param>
        /// <returns>The updated variable.</returns>
        VariableInfo RenameVariable(VariableInfo variable, string newName);


        /// <summary>
        /// Provides the functionality for creating a variable.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The created variable.</returns>
        VariableInfo CreateVariable(CreateVariableArgs args);

        /// <summary>
        /// Removes a variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <returns>True if the variable was removed. False otherwise.</returns>
        bool RemoveVariable(VariableInfo variable);
    }
}
