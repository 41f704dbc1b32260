/*
 * Universal extractor input kinds: none, screen, document, text, OCR or file.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum UniversalExtractorType
{
    None,
    Screen,
    Document,
    Text,
    Ocr,
    File
}
