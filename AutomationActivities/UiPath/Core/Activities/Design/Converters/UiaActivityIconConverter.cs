/*
 * Icon converter whose only change is naming the assembly string used as icon provider.
 */
using UiPath.Activities.Presentation.Converters;

namespace UiPath.Core.Activities.Design.Converters
{
    internal class UiaActivityIconConverter : ActivityIconConverter
    {
        protected override string AssemblyIconProvider => "UiPath.UiAutomation.Activities.Design";
    }
}
