using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Orchestrator.Models;

/// <summary>
/// HTTP headers as Orchestrator sends them: the names in one list and the values, at the same
/// places, in another.
/// </summary>
internal class HeadersDto
{
    public List<string> Keys { get; set; } = new();

    public List<string> Values { get; set; } = new();
}
