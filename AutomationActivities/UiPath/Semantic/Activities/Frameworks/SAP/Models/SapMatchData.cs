using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// Available data for SAP matching
/// </summary>
internal record SapMatchData
{
    /// <summary>
    /// Enum of the current used SAP UI variant (recommended also to set one of the attributes below)
    /// </summary>
    public SAPVariant Variant { get; set; }

    /// <summary>
    /// Property name used to access the type of an SAP element (ex 'X-UI-SAP4100Control'/'urPlugin')
    /// </summary>
    [JsonProperty("attributeName")]
    public string TypeAttributeName { get; set; }

    /// <summary>
    /// The property name used to find if an attribute of an element is corresponding to an SAP type
    /// </summary>
    public SapAttributeMatching[] MatchingAttributes { get; set; }

    /// <summary>
    /// The attribute value used as a label for an element (for example - in the following element, textInputValues 
    /// tells us the value of the textbox) 
    /// <input className=' __input-field_____8gr3js' dir='LTR' label='Color ' textinputvalue='Color ' ariaLabel='Color (required)' name='IB035-COLOR[]'type='text' >
    /// </summary>
    public string[] LabelAttributeValues { get; set; }

    /// <summary>
    /// The class used to indicate an SAP error element 
    /// </summary>
    public string[] ValidationClass { get; set; } = ["sapMInputBaseContentWrapperError", "lsField--error"];

    /// <summary>
    /// The values of the attributes 'sap-ui-type/ct-ui5-control-type' for which we should ignore the element and not add it in the schema.
    /// </summary>
    public string[] HideFieldTypes { get; set; }

}
