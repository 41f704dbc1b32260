using System;
using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    /// <summary>
    /// ContentName is the key that links a content to its selection. It must contain no spaces and
    /// must be unique.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IContentDescription
    {
        /// <summary>
        /// Gets or sets the content name
        /// Must not contains spaces
        /// Must be unique
        /// </summary>
        string ContentName { get; set; }

        /// <summary>
        /// Gets or sets the display name
        /// Displayed in create object window
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the content description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the color used to highlight the content
        /// Must be an ARGB hexa string
        /// </summary>
        string DisplayColor { get; set; }

        /// <summary>
        /// Gets or sets the icon displayed in UI
        /// </summary>
        byte[] Icon { get; set; }

        /// <summary>
        /// Gets or sets the icon displayed in UI
        /// Use this if you require expensive icon computations to be done in a deferred way, e.g. when using AutoCapture
        /// If the Icon property is also set, this property will be ignored
        /// </summary>
        [FeatureRequirement(FeaturesSupport.ObjectRepositoryV3)]
        Lazy<byte[]> LazyIcon { get; set; }

        /// <summary>
        /// Gets or sets the selection to which the content belongs
        /// </summary>
        string SelectionName { get; set; }

        /// <summary>
        /// Gets or sets the on edit handler
        /// </summary>
        Func<IContentEditArgs, Task<bool?>> OnEdit { get; set; }

        /// <summary>
        /// Gets or sets the on highlight handler
        /// </summary>
        Func<IContentHighlightArgs, Task> OnHighlight { get; set; }

        /// <summary>
        /// Gets or sets if the content needs parent validation
        /// If true, the OnRegisterParentValidation will be invoked
        /// </summary>
        bool NeedsParentValidation { get; set; }

        /// <summary>
        /// Sets the action to be executed for parent validation
        /// </summary>
        /// <param name="setter">The callback receiving the validation actions</param>
        /// <remarks>The callback must be invoked syncronously and provide 2 actions: one depicting the restrictions and another one signaling there are no restrictions</remarks>
        void RegisterParentValidation(Action<IObjectRestriction> setter);
    }
}
