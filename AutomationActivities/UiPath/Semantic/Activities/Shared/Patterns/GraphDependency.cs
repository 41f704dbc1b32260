using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    /// <summary>
    /// Dependency graph over patterns, ordered by repeatedly taking nodes that nothing still points
    /// to.
    /// </summary>
    internal class GraphDependency<T>
    {
        /// <summary>
        /// The set of all nodes in the dependency graph.
        /// Nodes are of generic type <typeparamref name="T"/>, and represent each generated pattern.
        /// </summary>
        public HashSet<T> Nodes = [];

        /// <summary>
        /// The set of edges in the dependency graph.
        /// An edge <c>(A, B)</c> means that node <c>B</c> depends on node <c>A</c>.
        /// </summary>
        public HashSet<Tuple<T, T>> Edges = [];

        /// <summary>
        /// Returns a topological ordering of the nodes in the graph, i.e. a sequence such that
        /// for every dependency edge (B depends on A), A will appear before B in the result.
        /// </summary>
        /// <returns>
        /// A list of nodes in a valid dependency-respecting order, or <c>null</c> if a cycle is detected.
        /// </returns>
        public List<T> TopologicalSort()
        {
            List<T> sortedList = new List<T>();
            // Start from nodes that are not the target of any edge.
            HashSet<T> noDependencies = new HashSet<T>(Nodes.Where(n => Edges.All(e => !e.Item2.Equals(n))));

            while (noDependencies.Any())
            {
                // Among independent nodes the order follows HashSet enumeration and is not fixed.
                T n = noDependencies.First();
                noDependencies.Remove(n);
                sortedList.Add(n);

                // Wherever we find (n, m) we remove the edge
                foreach (var e in Edges.Where(e => e.Item1.Equals(n)).ToList())
                {
                    T m = e.Item2;     // Get the node that depends on n
                    // Edges are consumed here, so sorting changes the graph: afterwards Edges is
                    // empty on success and holds only unresolved edges on a cycle.
                    Edges.Remove(e);

                    // If this node doesn't dependent on any node anymore, add it to our list
                    if (Edges.All(e => !e.Item2.Equals(m)))
                    {
                        noDependencies.Add(m);
                    }
                }
            }

            // An edge whose source never enters the ordering is also left over and yields null.
            if (Edges.Any())
            {
                // Cyclic dependency, we cannot topologically sort
                return null;
            }

            return sortedList;
        }

        /// <summary>
        /// Detects whether the dependency graph contains a cycle.
        /// </summary>
        /// <returns><c>true</c> if the graph has a cycle (i.e., topological sort fails); otherwise <c>false</c>.</returns>
        public bool HasCycle()
        {
            // Runs the full sort, then restores the edges it consumed.
            var savedEdges = new HashSet<Tuple<T, T>>(Edges);
            bool hasCycle = TopologicalSort() == null;
            Edges.Clear();
            Edges.UnionWith(savedEdges);
            return hasCycle;
        }
    }
}
