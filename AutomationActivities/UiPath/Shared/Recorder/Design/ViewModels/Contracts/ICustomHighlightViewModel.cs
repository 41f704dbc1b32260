/*
 * A highlight whose element type is optional. It adds a fade flag, related elements, an optional
 * line to them and an observable list of text labels.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ICustomHighlightViewModel: IHighlightBaseViewModel
{
    ElementType? ElementType { get; }

    bool IsFaded { get; set; }

    bool IsLineToRelatedVisible { get; }

    IEnumerable<IDescriptorElement> RelatedElements { get; }

    ObservableCollection<string> Labels { get; }
}
