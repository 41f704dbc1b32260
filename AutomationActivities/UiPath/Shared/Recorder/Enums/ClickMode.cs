namespace UiPath.Shared.Recorder.Enums
{
    internal enum ClickMode
    {
        /// <summary>
        /// None is 0, so an unset value means no click.
        /// </summary>
        None = 0,
        Click,
        DoubleClick,
    }
}
