// Stand-in for ActiproSoftware.Text.Tagging.IIntraTextSpacerTag of the third-party syntax editor: a tag that makes room inside the text for something drawn there.
using System.Windows;

namespace ActiproSoftware.Text.Tagging
{
    public interface IIntraTextSpacerTag : ITag
    {
        object Key { get; }

        double Baseline { get; }

        Size Size { get; }
    }
}
