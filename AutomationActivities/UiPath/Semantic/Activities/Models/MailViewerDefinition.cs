/*
 * Describes a mail client by name, app and version, with selectors locating its reading pane, each
 * carrying visibility flags and an attribute name.
 */
using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

class MailViewerDefinition
{
    public string Name { get; init; }
    public string App { get; init; }
    public string MailSettingsPath { get; init; }
    public string Version { get; init; }
    public MailViewerReadingPaneSelector[] ReadingPaneSelectors { get; init; }
}

class MailViewerReadingPaneSelector
{
    public string Selector { get; init; }
    public bool EnsureVisibilityByAAState { get; init; }
    public bool EnsureVisibility { get; init; }
    public string Attribute { get; init; }
}
