using System.ComponentModel;
using UiPath.Core.Activities.Design;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class EnumHelperTests
    {
        /// <summary>
        /// DisplayNameAttribute itself cannot be placed on an enum field, so this subclass allows
        /// fields.
        /// </summary>
        [System.AttributeUsage(System.AttributeTargets.Field)]
        private sealed class FieldDisplayNameAttribute : DisplayNameAttribute
        {
            public FieldDisplayNameAttribute(string displayName) : base(displayName)
            {
            }
        }

        private enum Mode
        {
            [Description("Wait for everything")]
            Complete,

            /// <summary>
            /// Both attributes are present, and the display name must win over the description.
            /// </summary>
            [FieldDisplayName("Interactive only")]
            [Description("ignored, the display name wins")]
            Interactive,

            None
        }

        [Fact]
        public void TheStoredNameIsShownByItsAttributes()
        {
            Assert.Equal("Wait for everything", EnumHelper.GetEnumDisplayName<Mode>("Complete"));
            // The name is matched without regard to case.
            Assert.Equal("Interactive only", EnumHelper.GetEnumDisplayName<Mode>("interactive"));
            Assert.Equal("None", EnumHelper.GetEnumDisplayName<Mode>("None"));
        }

        [Fact]
        public void ANameThatIsNoValueIsShownAsItIs()
        {
            // A name that is no member comes back unchanged, and null gives null.
            Assert.Equal("Sometimes", EnumHelper.GetEnumDisplayName<Mode>("Sometimes"));
            Assert.Null(EnumHelper.GetEnumDisplayName<Mode>(null));
        }
    }
}
