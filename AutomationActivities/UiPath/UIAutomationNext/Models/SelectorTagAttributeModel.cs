namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// One attribute of a selector tag, such as aaname='OK'; a prefix qualifies it, as in
    /// matching:aaname='fuzzy' or check:text='OK'.
    /// </summary>
    public class SelectorTagAttributeModel
    {
        public SelectorTagAttributeModel(string name, string prefix, string value)
        {
            Name = name;
            Prefix = prefix;
            Value = value;
        }

        public string Name { get; }

        public string Prefix { get; }

        public string Value { get; set; }

        public SelectorTagAttributeModel Clone() => new(Name, Prefix, Value);
    }
}
