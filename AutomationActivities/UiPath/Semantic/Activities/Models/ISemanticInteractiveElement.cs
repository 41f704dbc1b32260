using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface ISemanticInteractiveElement : ISemanticElement
{
    /// <summary>
    /// Labels are init-only, so implementers fix them when creating the element.
    /// </summary>
    string[] Labels { get; init; }
}
