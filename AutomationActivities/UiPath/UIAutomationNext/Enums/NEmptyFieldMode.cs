namespace UiPath.UIAutomationNext.Enums
{
    public enum NEmptyFieldMode
    {
        /// <summary>
        /// None is 0, the value of an unset empty field mode.
        /// </summary>
        None,
        SingleLine,
        MultiLine,
        SingleClick,
        MultiClick,
        NoAction,
        NoEmpty,
        EmptyField,
        EmptyBeforeTyping,
        Selection,
    }
}
