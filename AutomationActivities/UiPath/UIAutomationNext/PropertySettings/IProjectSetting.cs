namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// A project setting, known by its key.
    /// </summary>
    internal interface IProjectSetting
    {
        string Key { get; }

        string Section { get; }

        object DefaultValue { get; }
    }
}
