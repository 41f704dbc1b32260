/*
 * Property category attribute resolved through resource strings. A multi-part path becomes the UI
 * Automation category followed by each part's localized text, joined by dots.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        private readonly string[] _path;

        /// <summary>
        /// With one string argument, C# picks this constructor over the params one, so _path stays
        /// null.
        /// </summary>
        public LocalizedCategoryAttribute(string category) : base(category)
        { }

        public LocalizedCategoryAttribute(params string[] path) : base(path[0])
        {
            _path = path;
        }

        protected override string GetLocalizedString(string value)
        {
            if (_path != null)
            {
                return UiPath_UIAutomationNext.CategoryActivityUIAutomation + "." + _path.Select(p =>
                {
                    return UiPath_UIAutomationNext.ResourceManager.GetString(p);
                })
                .Aggregate((p1, p2) => p1 + "." + p2);
            }

            // In the single-name case the value is used as a resource key, falling back to the
            // base lookup when no such resource exists.
            return UiPath_UIAutomationNext.ResourceManager.GetString(value) ?? base.GetLocalizedString(value);
        }
    }
}
