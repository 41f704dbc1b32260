using System;
using System.Collections.Generic;
using System.ComponentModel;
using UiPath.Shared.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class TypeNameExtensionsTests
    {
        [DisplayName("Named engine")]
        private class NamedEngine
        {
        }

        private class PlainEngine
        {
        }

        [Fact]
        public void TheStoredNameReadsBackAsTheType()
        {
            var stored = typeof(UiPath.Core.Selector).GetAssemblyAndType();

            // Full name plus the assembly's simple name only, which Type.GetType can resolve.
            Assert.Equal("UiPath.Core.Selector, " + typeof(UiPath.Core.Selector).Assembly.GetName().Name, stored);
            Assert.Same(typeof(UiPath.Core.Selector), Type.GetType(stored));
        }

        [Fact]
        public void OnlyTheAttributeGivesADisplayName()
        {
            Assert.Equal("Named engine", typeof(NamedEngine).DisplayName());
            // Without DisplayNameAttribute the result is null, not the type's name.
            Assert.Null(typeof(PlainEngine).DisplayName());
        }

        [Fact]
        public void TheFriendlyNameDropsTheGenericArity()
        {
            // The arity suffix is dropped, so "Dictionary`2" becomes "Dictionary".
            Assert.Equal("Dictionary", typeof(Dictionary<string, int>).FriendlyName());
            Assert.Equal("PlainEngine", typeof(PlainEngine).FriendlyName());
        }
    }
}
