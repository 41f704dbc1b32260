namespace UiPath.Core.Activities
{
    /// <summary>
    /// The names of the properties the classic activities share.
    /// </summary>
    public static class UiPathCommonFields
    {
        public const string Element = "Element";
        public const string TargetProperty = "Target";
        public const string Url = "Url";
    }
}
