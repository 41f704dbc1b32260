namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// The search steps that may find a target; several combine.
/// </summary>
[Flags]
public enum TargetSearchSteps : long
{
    None = 0,
    Selector = 1L << 0,
    FullSelector = 1L << 1,
    FuzzySelector = 1L << 2,
    Fuzzy = 1L << 3,
    FuzzySearch = 1L << 4,
    FuzzyText = 1L << 5,
    FuzzySelectorMatch = 1L << 6,
    PartialSelectorMatch = 1L << 7,
    Partial = 1L << 8,
    Scoped = 1L << 9,
    Strict = 1L << 10,
    StrictSelector = 1L << 11,
    Exact = 1L << 12,
    Wildcard = 1L << 13,
    Basic = 1L << 14,
    Full = 1L << 15,
    Primary = 1L << 16,
    PrimaryFuzzyScope = 1L << 17,
    PrimaryFuzzyUix = 1L << 18,
    AnchorBase = 1L << 19,
    Image = 1L << 20,
    ImageRecognition = 1L << 21,
    ImageBase64 = 1L << 22,
    Cv = 1L << 23,
    CvImageRecognition = 1L << 24,
    ComputerVision = 1L << 25,
    Ocr = 1L << 26,
    Native = 1L << 27,
    NativeText = 1L << 28,
    TextNative = 1L << 29,
    TextFindAll = 1L << 30,
    SemanticSearch = 1L << 31,
    /// <summary>
    /// The shifts use 1L because an int 1 &lt;&lt; 32 wraps to 1, which would make IAESearch equal
    /// Selector. The long base holds up to 64 steps.
    /// </summary>
    IAESearch = 1L << 32,
    UiAutomation = 1L << 33,
    EditContext = 1L << 34,
    Hover = 1L << 35,
}
