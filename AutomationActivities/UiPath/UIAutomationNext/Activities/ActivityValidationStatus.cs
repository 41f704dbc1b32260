using System;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Defines patterns to statically check for card relationship, at design time
    /// </summary>
    [Flags]
    internal enum ActivityValidationStatus
    {
        /// <summary>
        /// Activity has a default, empty target
        /// </summary>
        None = 0,

        /// <summary>
        /// Activity Selector specify a valid card
        /// </summary>
        CardFound = 1 << 0,

        /// <summary>
        /// Activity targets a valid card, but it is considered incompatible (App or Web card specific)
        /// </summary>
        IncorrectCard = 1 << 1,

        /// <summary>
        /// Indicates an invalid configuration for ExtractTableV4 and VerifyOptions AttributeComparisonWithColumns properties
        /// </summary>
        VerifyIncorrectCard = 1 << 2,

        /// <summary>
        /// Activity targets the main browser application explicitly (firefox, chrome, edge etc), which is too general to use
        /// </summary>
        CardIsBrowser = 1 << 3,

        /// <summary>
        /// A UiPath.UIElement type argument is set for activity
        /// </summary>
        CardInputUiElementIsSet = 1 << 4,

        /// <summary>
        /// A scope window is targeted (useful for reverse targeting)
        /// </summary>
        ElementScope = 1 << 5,

        /// <summary>
        /// The bits from here to the end carry no doc comment; they keep the one-bit-per-value
        /// layout so that results can be combined.
        /// </summary>
        ExternalCardFound = 1 << 6,

        AnyCardFound = 1 << 7,

        CardSelectorIsEmptyOrVariable = 1 << 8
    }
}
