/*
 * Describes an object for IObjectOperations.ShowCreateWindow, which hands it to a setter and
 * returns it.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectCreateCriteria
    {
        /// <summary>
        /// Source and reference are fixed, so a criteria setter can change only the settable
        /// members below.
        /// </summary>
        string SourceId { get; }

        string ObjectRef { get; }

        string ParentRef { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        string Type { get; set; }

        string TaxonomyType { get; set; }

        IReadOnlyList<string> Content { get; set; }

        IReadOnlyList<byte[]> Images { get; set; }
    }
}
