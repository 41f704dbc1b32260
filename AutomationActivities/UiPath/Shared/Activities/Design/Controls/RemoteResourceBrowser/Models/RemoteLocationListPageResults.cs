/*
 * One page of provider results plus the token for the next page. The view model appends Results to
 * its list and stores NextPageToken, and the view asks for more only while that token is non-null.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models
{
    public class RemoteLocationListPageResults : IEnumerable<RemoteLocation>
    {
        private static readonly IEnumerator<RemoteLocation> EmptyEnumerator = Enumerable.Empty<RemoteLocation>().GetEnumerator();
        
        public IEnumerable<RemoteLocation> Results { get; set; }
        public string NextPageToken { get; set; }

        public RemoteLocationListPageResults(IEnumerable<RemoteLocation> results = null, string nextPageToken = null)
        {
            Results = results;
            NextPageToken = nextPageToken;
        }

        /// <summary>
        /// A null Results enumerates as empty instead of throwing, through a shared empty
        /// enumerator.
        /// </summary>
        public IEnumerator<RemoteLocation> GetEnumerator() => Results?.GetEnumerator() ?? EmptyEnumerator;
        
        IEnumerator IEnumerable.GetEnumerator() => Results?.GetEnumerator() ?? EmptyEnumerator;
    }
}
