using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// Mono loads assemblies on demand, and a failed load of a host assembly that is not here (the
// workflow runtime, WPF) from two threads at once can bring down the test host; and several test
// classes share static state of the code under test (message-type caches, the driver's desktop).
// The test classes therefore run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("AutomationActivities.Tests.DesignersRegistrationLast", "AutomationActivities.Tests")]

namespace AutomationActivities.Tests
{
    /// <summary>
    /// The designers' registrations replace services of the package's one container with ones that
    /// WPF builds, which Mono can't load; the tests that start the designers' side run last, so
    /// that the runtime's tests resolve the runtime's services. Before them run the tests that load
    /// WPF's keyboard keys: once Mono has loaded their assembly, its XAML writer fails on that
    /// assembly's namespaces, so the tests that write XAML run earlier.
    /// </summary>
    public class DesignersRegistrationLast : ITestCollectionOrderer
    {
        public const string KeyboardKeys = "Keyboard keys of WPF";

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) =>
            testCollections.OrderBy(collection => collection.DisplayName.EndsWith(".DesignRegistrationTests"))
                .ThenBy(collection => collection.DisplayName == KeyboardKeys).ThenBy(collection => collection.UniqueID);
    }
}
