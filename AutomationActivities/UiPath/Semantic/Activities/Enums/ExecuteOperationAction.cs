/*
 * Copy, paste, mapper and file actions an operation can carry, nine in all.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum ExecuteOperationAction
{
    Copy,
    CopyRegion,
    CopyExtractTable,
    CopyFromHistory,
    Paste,
    PasteWithMapper,
    FixInMapper,
    OpenMapper,
    CopyFile
}
