namespace UiPath.Semantic.Activities.Contracts.Models;

using System;
using UiPath.UIAutomationNext.Extensions;


/// <summary>
/// Represents a DOM object.
/// </summary>
public class DOM
{
    /// <summary>
    /// Gets the unique identifier of the DOM object.
    /// </summary>
    public string Id { get; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Gets or initializes the raw DOM object.
    /// </summary>
    public object RawDOM { get; init; }

    /// <summary>
    /// Gets or initializes the array of DOM elements.
    /// </summary>
    public DOMElement[] Elements { get; init; }

    /// <summary>
    /// Gets or initializes the URL associated with the DOM object.
    /// </summary>
    public string Url { get; init; }

    /// <summary>
    /// Gets or initializes the title of the DOM object.
    /// </summary>
    public string Title { get; init; }
}
