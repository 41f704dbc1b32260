using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    /// <summary>
    /// SelectionName must match the SelectionName of the contents that belong to this selection. It
    /// must contain no spaces and must be unique.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectSelectionDescription
    {
        /// <summary>
        /// Set the selection hook unique name
        /// Must not contains spaces
        /// Must be unique
        /// </summary>
        string SelectionName { get; set; }

        /// <summary>
        /// Set the selection display name
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Set the selection description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Set the color used to highlight the selection
        /// Must be an ARGB hexa string
        /// Must not contain '#'
        /// </summary>
        string DisplayColor { get; set; }

        /// <summary>
        /// Set the icon displayed in UI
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
        /// Sets the indicate window title and the identifying text shown in the left side corner
        /// </summary>
        string RecordDisplayName { get; set; }

        /// <summary>
        /// If set to true, the connection logic to the UiPath.IndicateHighlight library will be injected in ObjectProviders by the framework
        /// </summary>
        [FeatureRequirement("ObjectRecorderHighlight")]
        bool SupportsObjectRecorderHighlight { get; set; }

        /// <summary>
        /// If set to true, the connection logic to the UiPath.IndicateHighlight library will be injected in ObjectProviders by the framework
        /// </summary>
        [FeatureRequirement("ObjectRecorderCurrentElements")]
        bool SupportsObjectRecorderCurrentElements { get; set; }
        
        /// <summary>
        /// Gets or sets the list of supported object types
        /// </summary>
        IReadOnlyList<string> SupportedObjectTypes { get; set; }

        /// <summary>
        /// Gets or sets the on indicate handler
        /// </summary>
        Func<ISelectionArgs, Task<bool?>> OnIndicate { get; set; }

        /// <summary>
        /// This is typed as object, so callers must cast the result produced by the factory to the
        /// expected recorder type.
        /// </summary>
        Func<object> GetObjectRecorderFactory { get; set; }
        
        /// <summary>
        /// Executes the auto capture elements process
        /// Returns a factory to get IAutoCaptureElements instance
        /// </summary>
        [FeatureRequirement("AutoCaptureElements")]
        Func<object> GetAutoCaptureElementsFactory { get; set; }
    }
}
