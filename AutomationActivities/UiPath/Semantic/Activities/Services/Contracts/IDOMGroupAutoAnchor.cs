/*
 * Declares finding a group auto anchor under a parent node within a Rectangle area.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMGroupAutoAnchor
{
    DOMRawUiNodeElement GetGroupAutoAnchor(DOMTreeNode parent, Rectangle area);
}
