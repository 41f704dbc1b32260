using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// An element found by semantic analysis; its init members are fixed once it is made.
/// </summary>
internal interface ISemanticElement
{
    Rectangle HighlightRegion { get; }
    NSemanticElementType ElementType { get; }
    string Description { get; }
    IUiNodeX UiNode { get; init; }
    Rectangle Region { get; init; }
    IRawUiNodeElement RawElement { get; init; }
    int Id { get; init; }
    /// <summary>
    /// ParentId refers to another element's Id.
    /// </summary>
    int ParentId { get; init; }
}
