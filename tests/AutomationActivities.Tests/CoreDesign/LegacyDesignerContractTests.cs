using System;
using UiPath.Activities.Contracts;
using UiPath.Shared.Contracts.Private.Studio;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class LegacyDesignerContractTests
    {
        [Fact]
        public void WithoutARegisteredHostNothingIsCalled()
        {
            // Set only if TryInvoke runs the delegate. With no registry, TryInvoke has to return
            // null without calling it.
            var called = false;
            // A factory that yields null means no registry is available.
            var contract = new LegacyDesignerContract(() => null);

            Assert.False(contract.IsSupported());
            Assert.Null(contract.TryInvoke(c =>
            {
                called = true;
                return c.UnSafe().Info.CurrentTheme;
            }));
            Assert.False(called);
        }

        [Fact]
        public void TheRegisteredHostIsReadAndItsFailuresAreSwallowed()
        {
            var registry = new WorkflowDesignerContractRegistry { Info = new WorkflowDesignerInfo { CurrentTheme = "Dark" } };
            var contract = new LegacyDesignerContract(() => registry);

            Assert.True(contract.IsSupported());
            Assert.Equal("Dark", contract.TryInvoke(c => c.UnSafe().Info.CurrentTheme));

            // With Info cleared, the delegate throws. TryInvoke swallows that and returns the
            // default, which is null for a string and 0 for an int.
            registry.Info = null;
            Assert.Null(contract.TryInvoke(c => c.UnSafe().Info.CurrentTheme));
            Assert.Equal(0, contract.TryInvoke<int>(c => throw new InvalidOperationException()));
        }

        [Fact]
        public void TheDefaultContractFollowsTheRegistry()
        {
            // Instance is static and shared by every test, so it is restored in the finally block
            // whatever happens.
            var saved = WorkflowDesignerContractRegistry.Instance;
            try
            {
                WorkflowDesignerContractRegistry.Instance = null;
                // Each parameterless contract is created only after Instance is set to the value
                // it should see.
                Assert.False(new LegacyDesignerContract().IsSupported());

                WorkflowDesignerContractRegistry.Instance = new WorkflowDesignerContractRegistry { Info = new WorkflowDesignerInfo { CurrentTheme = "Light" } };
                Assert.Equal("Light", new LegacyDesignerContract().TryInvoke(c => c.UnSafe().Info.CurrentTheme));
            }
            finally
            {
                WorkflowDesignerContractRegistry.Instance = saved;
            }
        }
    }
}
