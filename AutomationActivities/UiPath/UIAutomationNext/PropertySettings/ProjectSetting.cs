namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// A project setting of a known type: its key, the section and name that the key is made of,
    /// and the value it has when the project does not set it.
    /// </summary>
    internal class ProjectSetting<T> : IProjectSetting
    {
        public ProjectSetting(string key, string section, string name, T defaultValue = default)
        {
            Key = key;
            Section = section;
            Name = name;
            DefaultValue = defaultValue;
        }

        public string Key { get; }

        public string Section { get; }

        public string Name { get; }

        public T DefaultValue { get; }

        object IProjectSetting.DefaultValue => DefaultValue;
    }
}
