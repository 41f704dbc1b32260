using Xunit;

// Mono loads assemblies on demand, and a failed load of a host assembly that is not here (the
// workflow runtime, WPF) from two threads at once can bring down the test host; and several test
// classes share static state of the code under test (message-type caches, the driver's desktop).
// The test classes therefore run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
