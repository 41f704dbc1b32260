namespace UiPath.Semantic.Activities.Services;

using System;
using Js;

/// <summary>
/// Represents the settings used by the HTML Table processor.
/// </summary>
internal record HTMLTableExtractorSettings
{
	/// <summary>
	/// Gets a value indicating whether to use the first found row as the table header row.
	/// </summary>
	/// <value>
	/// Default value is <see langword="false"/>, which means that extraction will an attempt to find real header(th) element.
	/// </value>
	public bool UseFirstRowAsHeaderRow { get; init; }
	
	/// <summary>
	/// Gets a value indicating whether to include sub tables when an input element is extracted. If set, all the sub tables
	/// found are extracted and merged into the result of the extractor.
	/// </summary>
	/// <value>
	/// Enable sub table extraction by default.
	/// </value>
	public bool EnableInnerTableExtraction { get; init; } = true;

	/// <summary>
	/// Gets the value representing extraction mode.
	/// </summary>
	/// <remarks>
	/// Accessibility based extractor (<see cref="HTMLTableExtractorMode.AccessibilityBased"/>) might not find some tables, because not all the tables have aria-attributes set for their sub elements (rows, cells)
	/// Tag based extractor (<see cref="HTMLTableExtractorMode.Default"/>) might find as table non-data tables, because not all the tables use  formal tab{header,row,cell...} elements, and they are a just group of elements with arbitrary structure inside. Those tables are often have attribute "role:presentation"
	/// </remarks>
	public HTMLTableExtractorMode Mode { get; init; }
	
	/// <summary>
	/// Returns the filter that can be used to include or exclude rows from search results. Default: do not exclude.
	/// </summary>
	public Func<WebElementData, bool> RowFilter { get; init; }

	/// <summary>
	/// Re-usable default settings.
	/// </summary>
	public static HTMLTableExtractorSettings Default { get; } = new();
}
