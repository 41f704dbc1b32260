/*
 * Extraction request whose input is base64 content of the given file type.
 */
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models;

public sealed class ExtractFromBase64 : ExtractRequest
{
    public string Base64 { get; set; }

    public FileType FileType { get; set; }
}
