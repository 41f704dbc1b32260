using System;
using System.Activities;
using System.Activities.Presentation.Model;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Morphing
{
    [FeatureRequirement(UiPath.Api.Attributes.FeaturesSupport.MorphingCapabilitiesV1)]
    public interface IMorphActivityService
    {
        /// <summary>
        /// This is the general overload. The optional args and the callback default to null, and
        /// the callback receives true on success and false on failure.
        /// </summary>
        void MorphModelItem(ModelItem modelItem, Type typeArgument, Func<Activity, Type, Activity> createNewActivity, MorphModelItemArgs morphModelItemArgs = null, Action<bool> resultCallback = null);

        /// <summary>
        /// Morphs the activity with the given model item, using the specified expression and type.
        /// </summary>
        /// <param name="modelItem">The model item to be morphed.</param>
        /// <param name="typeArgument">The type to which the model item will be morphed.</param>
        /// <param name="expression">The expression to be used during the morphing process.</param>
        /// <param name="createNewActivity">A function to create a new activity based on the expression.</param>
        /// <param name="resultCallback">A callback to be invoked once the morphing is complete, with a boolean indicating success or failure.</param>
        void MorphModelItem(ModelItem modelItem, Type typeArgument, string expression, Func<Activity, string, Type, Activity> createNewActivity, Action<bool> resultCallback = null);

        /// <summary>
        /// Morphs the activity with the given model item, using the specified activity creation function.
        /// </summary>
        /// <param name="modelItem">The model item to be morphed.</param>
        /// <param name="createNewActivity">A function to create a new activity from the existing one.</param>
        /// <param name="resultCallback">A callback to be invoked upon completion of the morphing process, indicating success or failure.</param>
        void MorphModelItem(ModelItem modelItem, Func<Activity, Activity> createNewActivity, Action<bool> resultCallback = null);

        /// <summary>
        /// Infers the expression result type of the activity and the relations between the parameters of the Generic activity (such as Instance => OutArgument).
        /// The constraints to be checked need to be provided as method parameters. The current operation won't fail if they are not satisfied.  
        /// </summary>
        Type ResolveExpressionResultType(ActivityWithResult expression, ModelItem activityModelItem);
    }
}
