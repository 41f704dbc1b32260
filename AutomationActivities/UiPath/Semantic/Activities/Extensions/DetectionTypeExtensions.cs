/*
 * Answers capability questions for each DetectionType from fixed lists of enum values. Document
 * understanding types map to short names through a single table, in both directions, and that
 * table alone decides which types count as DU types. Some checks name the types they allow and
 * others name the types they exclude, so a newly added enum value defaults to false for the first
 * kind and true for the second.
 */
using System.Collections.Generic;
using System.Linq;

using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DetectionTypeExtensions
    {
        /// <summary>
        /// Only the spreadsheet-like sources Excel, CSV and GoogleSheet.
        /// </summary>
        public static bool IsBulkInsertSupported(this DetectionType type) =>
            type switch
            {
                DetectionType.Excel => true,
                DetectionType.CSV => true,
                DetectionType.GoogleSheet => true,
                _ => false,
            };

        public static bool IsPauseSupported(this DetectionType type) => type == DetectionType.ComputerVision;

        /// <summary>
        /// True for every type except Excel, CSV, GoogleSheet and SAPScreen.
        /// </summary>
        public static bool IsTypeDetectionSupported(this DetectionType type) =>
            !(type == DetectionType.Excel
                || type == DetectionType.CSV
                || type == DetectionType.GoogleSheet
                || type == DetectionType.SAPScreen);
        public static bool RequiresMultiRowUserInput(this DetectionType type) => type != DetectionType.Pdf;
        public static bool RequiresMultiRowReload(this DetectionType type) => type != DetectionType.Pdf;
        public static bool RequiresBlockingWhileDetection(this DetectionType type) => type == DetectionType.ComputerVision;
        /// <summary>
        /// Unlike the bulk-insert list, CSV still requires a UI node here, while Pdf does not.
        /// </summary>
        public static bool RequiresUiNode(this DetectionType type) =>
            type switch
            {
                DetectionType.Excel => false,
                DetectionType.Pdf => false,
                DetectionType.GoogleSheet => false,
                _ => true,
            };

        public static bool RequiresSchemaMatchingPrediction(this DetectionType type) => type != DetectionType.GPT && type != DetectionType.QuestionAnswer;

        /// <summary>
        /// Keys decide IsDUType, and values are what FromDUType searches.
        /// </summary>
        private static readonly Dictionary<DetectionType, string> s_docTypeToUrlMapping = new()
        {
            { DetectionType.DUOther, "other"},
            { DetectionType.DUInvoice, "invoices"},
            { DetectionType.DUInvoiceAU, "invoices_au"},
            { DetectionType.DUInvoiceIndia, "invoices_india"},
            { DetectionType.DUPurchaseOrder, "purchase_orders"},
            { DetectionType.DUReceipt, "receipts"},
            { DetectionType.DUUtilityBill, "utility_bills"},
            { DetectionType.DUIdCard, "id_cards"},
            { DetectionType.DUPassport, "passports"},
            { DetectionType.DUW2, "w2"},
            { DetectionType.DURemittanceAdvice, "remittance_advices"},
            { DetectionType.DUVehicleTitle, "vehicle_titles"},
            { DetectionType.DUPackingList, "packing_lists"},
            { DetectionType.DUW9, "w9"},
            { DetectionType.DU1040, "1040"},
            { DetectionType.DU4506t, "4506t"},
            { DetectionType.DU990, "990"},
            { DetectionType.DUAcord125, "acord125"},
            { DetectionType.DUAcord126, "acord126"},
            { DetectionType.DUAcord131, "acord131"},
            { DetectionType.DUAcord140, "acord140"},
            { DetectionType.DUAcord25, "acord25"},
            { DetectionType.DUBankStatement, "bank_statements"},
            { DetectionType.DUBillLading, "bills_of_lading"},
            { DetectionType.DUCheck, "checks"},
            { DetectionType.DUFM1003, "fm1003"},
            { DetectionType.DUI9, "i9"},
        };

        /// <summary>
        /// Throws KeyNotFoundException for a type missing from the table, so check IsDUType first.
        /// </summary>
        public static string ToDUType(this DetectionType type) => s_docTypeToUrlMapping[type];

        public static bool IsDUType(this DetectionType type) => s_docTypeToUrlMapping.ContainsKey(type);

        /// <summary>
        /// A linear, case-sensitive search by value. An unknown name yields the enum's zero value,
        /// because FirstOrDefault returns a default pair. Example: "invoices" gives DUInvoice, but
        /// "Invoices" gives the zero value.
        /// </summary>
        public static DetectionType FromDUType(this string type) => s_docTypeToUrlMapping.FirstOrDefault(m => m.Value == type).Key;

        public static bool IsUnstructured(this DetectionType type) =>
            type switch
            {
                DetectionType.VanillaOCR => true,
                DetectionType.PDFText => true,
                DetectionType.SingleInput => true,
                _ => false,
            };

        public static bool IsQueryableStructured(this DetectionType type) => type is DetectionType.KeyValue or DetectionType.UniversalExtractor;
        public static bool IsUniversalExtractor(this DetectionType type) => type is DetectionType.UniversalExtractor;

        /// <summary>
        /// The same set as IsQueryableStructured: KeyValue and UniversalExtractor.
        /// </summary>
        public static bool CanAutoGenerateQueries(this DetectionType type) => IsQueryableStructured(type);

        /// <summary>
        /// Of the two auto-generating types, only UniversalExtractor may also use cached queries.
        /// </summary>
        public static bool CanUseCachedQueries(this DetectionType type) => type != DetectionType.KeyValue;
    }
}
