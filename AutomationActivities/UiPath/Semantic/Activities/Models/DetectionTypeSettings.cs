/*
 * Names a detection type for display and allows an optional override of that name.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models
{
    internal class DetectionTypeSettings
    {
        private string _name;

        public string Name
        {
            // Falls back to the display name of Type until a non-null name is set; setting null
            // brings the fallback back.
            get { return _name ?? Type.GetDisplayName(); }
            set { _name = value; }
        }

        public DetectionType Type { get; set; }
    }
}
