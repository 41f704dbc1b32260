/*
 * Keeps collapsed-region tags for the document and shows the VariablePreviewTag ones to the editor
 * a second time as intra-text spacer tags. Each spacer covers the same text range as its tag, so
 * the editor keeps room for the preview there.
 */
using System.Collections.Generic;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Adornments
{
    internal class VariablePreviewTagger : CollectionTagger<ICollapsedRegionTag>, ITagger<IIntraTextSpacerTag>
    {
        public VariablePreviewTagger(ActiproSoftware.Text.ICodeDocument document)
            : base("VariablePreviewTagger", null, document, true)
        { }
        IEnumerable<TagSnapshotRange<IIntraTextSpacerTag>> ITagger<IIntraTextSpacerTag>.GetTags(
            ActiproSoftware.Text.NormalizedTextSnapshotRangeCollection snapshotRanges,
            object parameter)
        {
            foreach (var tagRange in GetTags(snapshotRanges, parameter))
            {
                // Collapsed-region tags of any other type are skipped and get no spacer.
                if (tagRange.Tag is VariablePreviewTag tag)
                    yield return tag.ToIntraTextSpacerTagRange(tagRange.SnapshotRange);
            }
        }
    }
}
