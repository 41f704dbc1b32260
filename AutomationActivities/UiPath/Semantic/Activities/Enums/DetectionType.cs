/*
 * Lists the detection kinds that can be chosen. Most members carry a LocalizedDisplayName whose
 * argument is a resource key, and many also carry a DetectionTypeSection attribute that places
 * them in a group. The DU-prefixed members and ComputerVision all go in the SpecificDocuments
 * section. UniversalExtractor, QuestionAnswer, GPT and KeyValue each go in a section of their own.
 * Members from SingleInput onward carry no section attribute, and some of them carry no attributes
 * at all.
 */
using UiPath.Semantic.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using Localization = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Enums;

/// <summary>
/// Members get implicit int values counting up from None = 0. Inserting or reordering a member
/// therefore shifts the numeric value of every member after it, so new members are safest added at
/// the end.
/// </summary>
internal enum DetectionType
{
    /// <summary>
    /// This passes the literal string "None" as the key rather than nameof of a Localization
    /// property. Renaming a resource property will therefore not update it, and the compiler will
    /// not check it.
    /// </summary>
    [LocalizedDisplayName("None")]
    None,

    /// <summary>
    /// DUOther also uses a literal "Other" key instead of nameof. It is the first member of the
    /// SpecificDocuments section.
    /// </summary>
    [LocalizedDisplayName("Other")]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUOther,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUInvoice))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUInvoice,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUPassport))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUPassport,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUReceipt))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUReceipt,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUIdCard))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUIdCard,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUW2))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUW2,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUUtilityBill))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUUtilityBill,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUPurchaseOrder))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUPurchaseOrder,

    /// <summary>
    /// ComputerVision has no DU prefix but is still grouped under SpecificDocuments.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.DetectionTypeComputerVision))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    ComputerVision,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUInvoiceAU))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUInvoiceAU,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUInvoiceIndia))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUInvoiceIndia,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDURemittanceAdvice))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DURemittanceAdvice,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUVehicleTitle))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUVehicleTitle,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUPackingList))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUPackingList,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUW9))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUW9,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDU1040))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DU1040,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDU4506t))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DU4506t,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDU990))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DU990,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUAcord125))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUAcord125,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUAcord126))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUAcord126,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUAcord131))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUAcord131,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUAcord140))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUAcord140,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUAcord25))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUAcord25,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUBankStatement))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUBankStatement,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUBillLading))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUBillLading,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUCheck))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUCheck,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUFM1003))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUFM1003,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeDUI9))]
    [DetectionTypeSection(DetectionTypeSection.SpecificDocuments)]
    DUI9,

    /// <summary>
    /// The display key here is the same UniversalExtractor key that the UniversalExtractor section
    /// uses for its own display name.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.UniversalExtractor))]
    [DetectionTypeSection(DetectionTypeSection.UniversalExtractor)]
    UniversalExtractor,

    /// <summary>
    /// QuestionAnswer sits in the SemiStructured section, and that section is displayed with this
    /// same DetectionTypeQuestionAnswer key.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.DetectionTypeQuestionAnswer))]
    [DetectionTypeSection(DetectionTypeSection.SemiStructured)]
    QuestionAnswer,

    /// <summary>
    /// GPT is the only member in the PlainText section, and the two share the DetectionTypeGPT
    /// display key.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.DetectionTypeGPT))]
    [DetectionTypeSection(DetectionTypeSection.PlainText)]
    GPT,

    /// <summary>
    /// Both the display name and the KeyValuePair section use the DetectionTypeTextract key, not a
    /// key named after KeyValue.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.DetectionTypeTextract))]
    [DetectionTypeSection(DetectionTypeSection.KeyValuePair)]
    KeyValue,

    /// <summary>
    /// SingleInput carries no display name and no section.
    /// </summary>
    SingleInput,

    /// <summary>
    /// Excel through GoogleSheet have display names but no DetectionTypeSection attribute, so none
    /// of them belongs to a section.
    /// </summary>
    [LocalizedDisplayName(nameof(Localization.DetectionTypeExcel))]
    Excel,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeWord))]
    Word,

    [LocalizedDisplayName(nameof(Localization.DetectionTypePowerPoint))]
    PowerPoint,

    [LocalizedDisplayName(nameof(Localization.DetectionTypePdf))]
    Pdf,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeExtract))]
    ExtractData,

    [LocalizedDisplayName(nameof(Localization.DetectionTypeGoogleSheet))]
    GoogleSheet,

    /// <summary>
    /// Manual through UnstructuredDoc carry no attributes at all.
    /// </summary>
    Manual,
    Auto,
    Unknown,
    CSV,
    PDFText,
    SAPScreen,
    VanillaOCR,
    UnstructuredDoc
}
