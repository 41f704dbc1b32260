/*
 * Feature flags over uint, each a single bit from 1 to 64, so they combine with OR.
 */
using System;

namespace UiPath.Semantic.Activities.Enums;

[Flags]
internal enum DOMExtractorFrameworkFeatures : uint
{
    None = 1U,
    ExtractControls = 2U,
    ExtractTables = 4U,
    DisableAIBasedAnchors = 8U,
    DisableGeometricalAnchors = 16U,
    FieldValidation = 32U,
    ExtractDetails = 64U
}
