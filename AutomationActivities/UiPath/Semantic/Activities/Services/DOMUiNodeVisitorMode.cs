namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// How <see cref="DOMUiNodeVisitor"/> moves outward from an element: up to its parent alone,
    /// or through the siblings before it and then up to its parent.
    /// </summary>
    internal enum DOMUiNodeVisitorMode
    {
        Parent,
        SiblingAndParent
    }
}
