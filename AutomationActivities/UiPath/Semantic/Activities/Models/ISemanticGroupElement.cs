using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A group that exposes only its member elements, read-only.
/// </summary>
internal interface ISemanticGroupElement
{
    IReadOnlyCollection<ISemanticElement> Elements { get; }
}
