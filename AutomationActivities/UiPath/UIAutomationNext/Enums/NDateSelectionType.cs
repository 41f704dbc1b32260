namespace UiPath.UIAutomationNext.Enums
{
    public enum NDateSelectionType
    {
        NDateSelectionType_SingleDate,
        /// <summary>
        /// SingleDate aliases the first value, so DateInterval still follows as 1.
        /// </summary>
        SingleDate = NDateSelectionType_SingleDate,
        NDateSelectionType_DateInterval,
        NDateSelectionType_Week,
    }
}
