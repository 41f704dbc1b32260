/*
 * Request to paste a schema source into a UI node, with RowIndex picking the row and
 * MapperBehavior choosing how mapping is done.
 */
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Contracts.Models;

public sealed class PasteSchemaRequest
{
    public IUiNodeX Node { get; set; }

    public string SourceTitle { get; set; }

    public ISchemaData Source { get; set; }

    public int RowIndex { get; set; }

    public PasteOperationMapperBehavior MapperBehavior { get; set; }
}
