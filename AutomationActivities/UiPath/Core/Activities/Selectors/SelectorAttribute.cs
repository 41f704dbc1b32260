namespace UiPath.Core.Activities.Selectors
{
    /// <summary>
    /// One attribute of a selector tag; an inactive attribute stays in the model but is not written.
    /// </summary>
    public class SelectorAttribute
    {
        private readonly string _name;
        private string _value;
        private bool _isActive = true;

        public SelectorAttribute(string name, string value)
        {
            _name = name;
            _value = value;
        }

        public string GetName() => _name;

        public string GetValue() => _value;

        public void SetValue(string value) => _value = value;

        public bool IsActive() => _isActive;

        public void SetActive(bool isActive) => _isActive = isActive;

        /// <summary>
        /// Any attribute can be switched on or off.
        /// </summary>
        public bool CanChangeActive() => true;

        public SelectorAttribute Clone() => new SelectorAttribute(_name, _value) { _isActive = _isActive };
    }
}
