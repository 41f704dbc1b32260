/*
 * Record that holds a Docotic PDF document as a single value.
 */
using BitMiracle.Docotic.Pdf;
using UiPath.Semantic.Activities.Models;
namespace UiPath.Semantic.Activities.Models;

internal record PdfDocumentWrapper(PdfDocument Document);
