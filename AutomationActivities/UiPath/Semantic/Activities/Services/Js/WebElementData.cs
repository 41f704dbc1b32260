using System.Data;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Js;

internal class WebElementData
{
    /// <summary>
    /// The text must start with an optional sign and a digit, then may hold only digits, whitespace
    /// and the characters . , : / -, with an optional trailing %. "3.5", "12:30", "1 000" and "-4%"
    /// match; "12a" and "Total 5" do not.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex s_numberOrDate = new(@"^[+-]?\d[\d\s.,:/-]*%?$");

    public string SessionId { get; set; }
    
    [JsonProperty("cId")]
    public string ElementExtractionId { get; set; }
    
    [JsonProperty("pId")] public string ParentElementExtractionId { get; set; }
    
    [PatternAttributeData("automationId", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("aId")]
    public string AutomationId { get; set; }
    
    public string Tag { get; set; }
    [PatternAttributeData("type", AttributeCollectedType.AlwaysCollected)]
    public string Type { get; set; }
    [PatternAttributeData("class", AttributeCollectedType.AlwaysCollected)]
    public string Class { get; set; }
    [PatternAttributeData("name", AttributeCollectedType.AlwaysCollected)]
    public string Name { get; set; }
    public string Alt { get; set; }
    /// <summary>
    /// Sent as an integer flag and read through IsSelected.
    /// </summary>
    [JsonProperty("selected")]
    public int Selected { get; set; }
    [PatternAttributeData("role", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("role")]
    public string AriaRole { get; set; }
    [PatternAttributeData("innerText", AttributeCollectedType.PartiallyCollected)]
    [JsonProperty("text")]
    public string InnerText { get; set; }
    [PatternAttributeData("placeholder", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("placeholder")]
    public string Placeholder { get; set; }
    [JsonProperty("pText")]
    public string ParentInnerText { get; set; }
    [JsonProperty("editable")]
    public int Editable { get; set; }
    [JsonProperty("leaf")]
    public int Leaf { get; set; }
    [PatternAttributeData("title", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("title")]
    public string Title { get; set; }
    /// <summary>
    /// This and the other integer flags below count as true only when they are exactly 1.
    /// </summary>
    [JsonProperty("eSize")]
    public int EmptySize { get; set; }
    [JsonProperty("hidden")]
    public int Hidden { get; set; }
    [JsonProperty("hiddenTxt")]
    public int HiddenText { get; set; }
    [JsonProperty("multiple")]
    public int MultiSelect { get; set; }
    [PatternAttributeData("id", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("id")]
    public string Id { get; set; }
    [PatternAttributeData("for", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("for")]
    public string For { get; set; }
    [PatternAttributeData("aria-labelledby", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("labelledBy")]
    public string AriaLabelledBy { get; set; }
    [PatternAttributeData("aria-label", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("aLabel")]
    public string AriaLabel { get; set; }
    [JsonProperty("hLabel")]
    public string HiddenLabel { get; set; }
    [PatternAttributeData("aria-controls", AttributeCollectedType.AlwaysCollected)]
    [JsonProperty("aControls")]
    public string AriaControls { get; set; }
    [PatternAttributeData("value", AttributeCollectedType.PartiallyCollected)]
    [JsonProperty("value")]
    public string InputValue { get; set; }
    /// <summary>
    /// The enum is bound from the JSON value by Newtonsoft's default enum handling.
    /// </summary>
    [JsonProperty("valueSource")]
    public InputValueSource InputValueSource { get; set; }
    [PatternAttributeData("options", AttributeCollectedType.PartiallyCollected)]
    [JsonProperty("options")]
    public string OptionsAsString { get; set; }
    /// <summary>
    /// Kept as the raw strings from the page, with no parsing here.
    /// </summary>
    [JsonProperty("min")] public string MinDate { get; set; }
    [JsonProperty("max")] public string MaxDate { get; set; }
    /// <summary>
    /// Read through IsValidDateByValue, which accepts only the exact string "1"; "true", " 1" and
    /// null all give false.
    /// </summary>
    [JsonProperty("validDate")] public string ValidDateByValue { get; set; }
    [JsonProperty("root")] public int Root { get; set; }
    [JsonProperty("href")] public int Href { get; set; }
    [JsonProperty("txtNode")] public int TextNode { get; set; }
    [JsonProperty("txtNodePos")] public string TextNodePos { get; set; }
    [JsonProperty("icHash")] public string IconHash { get; set; }
    /// <summary>
    /// A bit set cast to DOMFeatures by GetFeatures.
    /// </summary>
    [JsonProperty("features")] public int Features { get; set; }
    /// <summary>
    /// Cast to the AriaPopupType enum by GetAriaPopupType.
    /// </summary>
    [JsonProperty("popUpType")] public int AriaPopupType { get; set; }
    /// <summary>
    /// Stays -1 when the JSON has no tabIndex key, because Newtonsoft leaves a missing property at
    /// its initial value.
    /// </summary>
    [JsonProperty("tabIndex")]
    public int TabIndex { get; set; } = -1;
    [JsonProperty("ifrSrc")]
    public string IFrameSrc { get; set; }
    [JsonProperty("fVariant")]
    public int FrameworkVariant { get; set; }
    
    /// <summary>
    /// Typed as object, so Newtonsoft stores a JSON object here as a JObject; read it typed through
    /// GetFrameworkElementProperties.
    /// </summary>
    [JsonProperty("fElProps")]
    public object FrameworkElementProperties { get; set; }
    
    [JsonProperty("attributes")]
    public string[] Attributes { get; set; }
    
    [JsonProperty("wasExtractedInPreviousSession")]
    public bool WasExtractedInPreviousSession {
        get; set;
    }
    
    public DateTimeType DateTimeType { get; set; }
    
    public Enums.DateTimeComponentType DateTimeComponentType { get; set; }
    
    /// <summary>
    /// Defaults to true unless set otherwise.
    /// </summary>
    public bool IsDateFormatRequired { get; set; } = true;
    
    public IUiNodeX Node { get; set; }
    

    /// <summary>
    /// Any value other than 1, such as 0, 2 or -1, reads as false.
    /// </summary>
    public bool IsLeaf => Leaf == 1;

    public bool IsContentEditable => Editable == 1;

    public bool IsEmptySize => EmptySize == 1;

    public bool IsHidden => Hidden == 1;

    public bool IsMultiSelect => MultiSelect == 1;

    /// <summary>
    /// Compared as a string because ValidDateByValue arrives as text.
    /// </summary>
    public bool IsValidDateByValue => "1".Equals(ValidDateByValue);

    public bool IsSelected => Selected == 1;

    public bool IsRoot => Root == 1;

    public bool IsTextNode => TextNode == 1;

    public bool ContainsHiddenText => HiddenText == 1;

    public bool HasValidHref => Href == 1;

    /// <summary>
    /// Set by <see cref="Extensions.WebElementDataExtensions.Ignore"/>: the element is merged into
    /// another or stands for nothing, and is left out of the extracted elements.
    /// </summary>
    public bool IsIgnored { get; set; }

    /// <summary>
    /// Text that is a number or a date, such as "12", "3.5" or "12/05/2023": it counts as a value
    /// of its own even where its tag holds no text.
    /// </summary>
    public bool IsValidTextElementByRegEx => InnerText is { } text && s_numberOrDate.IsMatch(text.Trim());

    public ElementComputedStyle ComputedStyle { get; set; }

    /// <summary>The id the element has in the page it was extracted from.</summary>
    public string NodeId => ElementExtractionId;

    public Rectangle AbsoluteRegion { get; set; }

    public ClickPointInfo ClickPointInfo { get; set; }
    
    public ButtonInfo ButtonInfo { get; set; }
    
    public UIElementType ElementType { get; set; }
    
    public ElementTypeSource ElementTypeSource { get; set; }
    
    public IDOMFrameworkInfo FrameworkInfo { get; set; }
    
    public DOMAutoAnchor MainAutoAnchor { get; set; }
    
    public DOMAutoAnchor[] AutoAnchors { get; set; }
    
    public WebElementData ContainedByElement { get; set; }

    public WebElementData IsRepresentedBy { get; set; }

    /// <summary>
    /// A plain cast that does not check the bits against the values defined in DOMFeatures.
    /// </summary>
    public DOMFeatures GetFeatures()
    {
        return (DOMFeatures) Features;
    }

    public Enums.AriaPopupType GetAriaPopupType()
    {
        return (Enums.AriaPopupType) AriaPopupType;
    }

    public DataTable ExtractedTable { get; set; }

    public bool IsGroup { get; set; }
    
    public string DateFormat { get; set; }

    public int ExecutionPriority { get; set; }
    
    public bool IsUsedAsAnchor { get; set; }
    
    public bool IsUsedByContainer { get; set; }

    /// <summary>
    /// Returns default(T) when the value is null or is not a JSON object, such as an array or a
    /// number. Otherwise the JObject is converted to T under Newtonsoft's usual mapping.
    /// </summary>
    public T GetFrameworkElementProperties<T>()
    {
        if (FrameworkElementProperties is not Newtonsoft.Json.Linq.JObject jObject)
        {
            return default;
        }

        return jObject.ToObject<T>();
    }

    /// <summary>
    /// Shows only the part of ElementExtractionId after its last '_', so "frame_3_42" gives "42".
    /// With no underscore, LastIndexOf returns -1 and the whole id is kept.
    /// </summary>
    public override string ToString()
    {
        return
            $"ElementExtractionId={ElementExtractionId.Substring(ElementExtractionId.LastIndexOf('_') + 1)}, ElType={ElementType}, Tag={Tag}, Type={Type}, IsLeaf={IsLeaf}, IsEditable={IsContentEditable}, IsEmptySize={IsEmptySize}, InnerText={InnerText}, Attributes={(this.Attributes == null ? null : string.Join(", ", this.Attributes))}";
    }
}
