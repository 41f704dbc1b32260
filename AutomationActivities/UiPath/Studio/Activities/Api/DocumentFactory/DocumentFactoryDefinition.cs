using UiPath.Api.Attributes;
using System;

namespace UiPath.Studio.Activities.Api.DocumentFactory;

/// <summary>
/// Nothing here validates or defaults any property. FileExtension keeps the leading dot and may
/// list several extensions separated by semicolons, e.g. ".json;.xml". Feature is gated by its own
/// FeatureServiceV1 requirement, separate from the class's DocumentFactoryv1.
/// </summary>
[FeatureRequirement("DocumentFactoryv1")]
public sealed class DocumentFactoryDefinition
{
     /// <summary>
    /// Id of the Document Type
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Document Factory name showed in Studio UI
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// File default name with which the file will be generated
    /// </summary>
    public string DefaultFileName { get; set; }

    /// <summary>
    /// File extension including .(dot). Couple of file extensions should be defined by using semicolon as separator.
    /// </summary>
    public string FileExtension { get; set; }

    /// <summary>
    /// Documentation to be shown in Document Factory dialog file while choosing a Document
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Represents an Icon of Document and Document Factory that represents it
    /// </summary>
    public string IconUrl { get; set; }

    /// <summary>
    /// Specifies the location in the list where the Document would be shown
    /// along with other factories while creating new plugin file.
    /// Note that the factories in the list will be sorted by this property.
    /// </summary>
    public string DisplayPosition { get; set; }

    /// <summary>
    /// Declares the Feature Flag the Document Factory should be dependent of.
    /// </summary>
    [FeatureRequirement("FeatureServiceV1")]
    public string Feature { get; set; }

    /// <summary>
    /// Takes the raw content of the template file provided.
    /// The raw content is put in the new empty file created with the right extension.
    /// </summary>
    public Func<string> GetFileContent { get; set; }
}
