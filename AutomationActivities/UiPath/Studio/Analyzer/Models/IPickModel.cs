/*
 * Pick activity exposing its branches as an enumerable rather than a counted collection.
 */
using System.Collections.Generic;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IPickModel : IActivityModel
    {
        IEnumerable<IPickBranchModel> PickBranches { get; }
    }
}
