namespace UiPath.Core.Activities.Design.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources : global::UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design {
        
        public Resources() {
        }
    }
}
