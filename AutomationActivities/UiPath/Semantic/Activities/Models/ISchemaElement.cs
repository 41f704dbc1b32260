/*
 * Schema element contract holding key and value data, bounds, page, raw label and raw element,
 * date format data, error state and order. It can be cloned by key or through Clone with selected
 * overrides.
 */
using System.Drawing;
using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Models;

internal interface ISchemaElement : ICloneableByKey<ISchemaElement>
{
    /// <summary>
    /// Value can be set only at initialization, while RawKey, KeyBounds, PageIndex, DateFormat,
    /// PossibleDateFormats and Index can be set afterward.
    /// </summary>
    string Value  { get; init;  }

    string[] Values { get; }

    string RawKey { get; set; }

    string RawValue { get; }

    string Transformation { get; }

    Rectangle Bounds { get; }

    Rectangle KeyBounds { get; set; }

    int PageIndex { get; set; }

    IRawElement RawLabel { get; }

    IRawElement RawElement { get; }

    string DateFormat { get; set; }

    string ErrorMessage { get; }

    bool HasError { get; }

    string[] PossibleDateFormats { get; set; }

    int Index { get; set; }

    int ReadingOrder { get; }

    ISchemaElement Clone(string key = null , Optional<string> value = null, Optional<string> transformation = null, Optional<string> dateFormat = null, Optional<string> rawValue = null);
}
