/*
 * Builds the localized list of LimitType choices for a foreach limit once and caches it, replacing
 * the None entry with one labelled by the ForEachLimitRows resource.
 */
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    using UiPath.Shared;
    using UiPath.UIAutomationNext.Models.ExtractData;
    using UiPath.UIAutomationNext.Properties;

    /// <summary>
    /// Provides limit types for `foreach`
    /// </summary>
    internal static class LimitTypes
    {
        /// <summary>
        /// Null until ForEach is first read; the same list instance is then returned to every later
        /// caller.
        /// </summary>
        private static List<LocalizedEnum> _forEach;

        public static List<LocalizedEnum> ForEach
        {
            get
            {
                if (_forEach is not null)
                {
                    return _forEach;
                }

                _forEach = LocalizedEnum.GetLocalizedValues(typeof(LimitType));
                var none = _forEach.FirstOrDefault(lt => (LimitType)lt.Value == LimitType.None);
                var allRows = new LocalizedEnum(UiPath_UIAutomationNext.ForEachLimitRows, LimitType.None, none.Description);
                // The replacement is built from LimitType.None and None's own description and goes
                // back at None's index, so the order and value stay the same and only the
                // displayed name changes.
                var index = _forEach.IndexOf(none);
                _forEach.RemoveAt(index);
                _forEach.Insert(index, allRows);
                return _forEach;
            }
        }
    }
}
