/*
 * Common base for extraction requests, holding the mode, queries and range shared by each input
 * kind.
 */
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models;

public abstract class ExtractRequest
{
    public ExtractionMode ExtractionMode { get; set; } 

    public string[] Queries { get; set; }

    public string Range { get; set; }
}
