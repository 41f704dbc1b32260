namespace UiPath.Shared.ObjectLibrary.Attributes
{
    /// <summary>
    /// One attribute that the library keeps beside an object's content; a searchable one is used to
    /// find objects that hold the same value.
    /// </summary>
    internal class ObjectAttributeValue
    {
        public ObjectAttributeValue(string name, string value, bool isSearchable)
        {
            Name = name;
            Value = value;
            IsSearchable = isSearchable;
        }

        public string Name { get; }

        public string Value { get; }

        public bool IsSearchable { get; }
    }
}
