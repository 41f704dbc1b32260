using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record SemanticGroupHighlight(IUiNodeX Node, RectangleF AbsoluteRegion);
