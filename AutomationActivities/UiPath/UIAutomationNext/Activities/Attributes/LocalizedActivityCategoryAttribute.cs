/*
 * Category attribute for activity classes whose display name is built from resource strings and
 * always starts with the UI Automation category.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizedActivityCategoryAttribute : CategoryAttribute
    {
        private static readonly string s_defaultCategory =
            UiPath_UIAutomationNext.CategoryActivityUIAutomation;

        private readonly string[] _path;

        public LocalizedActivityCategoryAttribute() :
            base(s_defaultCategory)
        { }

        /// <summary>
        /// path must have at least one element, since path[0] becomes the unlocalized category
        /// value.
        /// </summary>
        public LocalizedActivityCategoryAttribute(params string[] path) :
            base(path[0])
        {
            _path = path;
        }

        protected override string GetLocalizedString(string value)
        {
            // value is ignored here. For example, path ("A", "B") yields the default category
            // followed by the resources for A and B, all joined by dots. A missing resource key
            // adds an empty segment.
            var localizedString = s_defaultCategory;
            if (_path != null && _path.Length > 0)
            {
                localizedString += "." + _path.Select(p =>
                {
                    var localizedItem = UiPath_UIAutomationNext.ResourceManager.GetString(p);
                    return localizedItem;
                })
                .Aggregate((p1, p2) => p1 + "." + p2);
            }

            return localizedString;
        }
    }
}
