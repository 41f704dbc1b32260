using System;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// How the design host draws an activity: its colour, as a hex RGB string, and whether it is a
    /// card, with the type that tells about the card.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ActivityInfoAttribute : Attribute
    {
        public string Color { get; set; }

        public bool IsCard { get; set; }

        public Type CardInformationProvider { get; set; }
    }
}
