using System;
using System.Collections.Generic;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Helpers
{
    /// <summary>
    /// Additional filter helper class
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>
        /// Splits a '>' separated filter string into filters,
        /// each made of a '|' separated pair of values
        /// </summary>
        public static List<Filter> GetFiltersList(string filter)
        {
            if (filter is null)
                throw new ArgumentNullException(nameof(filter), "The provided filter string was null.");

            var filters = new List<Filter>();
            // An empty input string still yields one segment, so it gives one filter rather than
            // an empty list.
            foreach (var filterValue in filter.Split('>'))
            {
                var splittedFilter = filterValue.Split('|');
                // Every segment must contain a '|'; a segment without one throws
                // IndexOutOfRangeException, and text after a second '|' is ignored.
                filters.Add(new Filter(splittedFilter[0], splittedFilter[1]));
            }
            return filters;

        }
    }
}
