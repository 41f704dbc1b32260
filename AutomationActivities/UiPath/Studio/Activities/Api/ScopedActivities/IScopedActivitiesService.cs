using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ScopedActivities
{
    /// <summary>
    /// Use SetScopedActivities to register several activity types for one scope in a single call.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ScopedActivitiesV1)]
    public interface IScopedActivitiesService
    {
        /// <summary>
        /// An Activities service api that could give the possibility to automatically place an activity inside a scope activity.
        /// </summary>
        /// <param name="scopeActivity">The scope type</param>
        /// <param name="activity">The activity to be automatically place in that scope that has the provided type</param>
        /// <exception cref="ArgumentException">Thrown when scopeActivity or activity is <see langword="null"/></exception>
        void SetScopedActivity(Type scopeActivity, Type activity);

        /// <summary>
        /// An Activities service api that could give the possibility to automatically place activities inside a scope activity.
        /// </summary>
        /// <param name="scopeActivity">The scope type</param>
        /// <param name="activitiesCollection">A collection containing the activity types to be automatically place in the scope that has the provided type</param>
        /// <exception cref="ArgumentException">Thrown when scopeActivity is <see langword="null"/> or activitiesCollection is empty</exception>
        /// <exception cref="ArgumentNullException">Thrown when activitiesCollection is <see langword="null"/></exception>
        void SetScopedActivities(Type scopeActivity, IReadOnlyCollection<Type> activitiesCollection);
    }
}
