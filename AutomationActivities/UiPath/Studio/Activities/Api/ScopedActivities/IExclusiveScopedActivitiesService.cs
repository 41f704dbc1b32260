using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ScopedActivities
{
    /// <summary>
    /// A null collection throws ArgumentNullException, while an empty collection throws
    /// ArgumentException.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ExclusiveScopedActivitiesV1)]
    public interface IExclusiveScopedActivitiesService
    {
        /// <summary>
        /// An Activities service api that gives the possibility to automatically add exclusive activities in a scope activity.
        /// </summary>
        /// <param name="scopeActivity">The scope type</param>
        /// <param name="exclusiveActivitiesCollection">A collection containing the activities that needs to be exclusive</param>
        /// <exception cref="ArgumentException">Thrown when scopeActivity is <see langword="null"/> or exclusiveActivitiesCollection is empty</exception>
        /// <exception cref="ArgumentNullException">Thrown when exclusiveActivitiesCollection is <see langword="null"/></exception>
        void AddExclusiveScopedActivities(Type scopeActivity, IReadOnlyCollection<Type> exclusiveActivitiesCollection);
    }
}
