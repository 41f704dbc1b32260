/*
 * A named dependency and the assembly names it contributes.
 */
using System.Collections.Generic;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IDependency
    {
        string Name { get; }
        IReadOnlyCollection<string> Assemblies { get; }
    }
}
