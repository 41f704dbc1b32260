/*
 * Turns raw extraction field keys into display labels for a given detection type. GetFriendly
 * first looks in the static Mapping table, which is keyed by field key and then by DetectionType.
 * It prefers the entry for the exact type, then the DetectionType.None entry. If neither exists it
 * falls back to GetGenericFriendly, which builds a label from the key itself by turning hyphens
 * into spaces and capitalising the first character after any leading digits and spaces. The table
 * is static state that every GetFriendly call reads.
 */
using System;
using System.Collections.Generic;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Static holder whose only state is the Mapping table, built once when the type is first
    /// initialised.
    /// </summary>
    internal static class DocumentUnderstandingFieldMapping
    {
        /// <summary>
        /// The outer key is the raw field key, compared with the default ordinal, case-sensitive
        /// comparer, so "Tax" does not find "tax". Each inner table maps a detection type to a
        /// label, and DetectionType.None serves any type that has no entry of its own. The keys
        /// date, name and total carry only a DUInvoice label, and tax carries only DUInvoice and
        /// DUUtilityBill labels, with no None entry. Other types therefore drop through to the
        /// generic label: "total" with DUUtilityBill becomes "Total". readonly stops reassignment
        /// of the field but not changes to the dictionaries' contents.
        /// </summary>
        internal static readonly Dictionary<string, Dictionary<DetectionType, string>> Mapping
            = new Dictionary<string, Dictionary<DetectionType, string>>
            {
                {
                    "10-dep-care-benefits",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "10 Dependent care benefits"},
                    }
                },
                {
                    "11-nonqual-plans",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "11 Non-qualified plans"},
                    }
                },
                {
                    "13-third-party",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "13 Third-party"},
                    }
                },
                {
                    "2-fed-tax-withhelf",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "2 Fed tax withheld"},
                    }
                },
                {
                    "3-soc-sec-wages",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "3 Social security wages"},
                    }
                },
                {
                    "4-socsec-tax-withheld",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "4 Social security tax withheld"},
                    }
                },
                {
                    "7-socsec-tips",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "7 Social security tips"},
                    }
                },
                {
                    "9-advance-eic-payment",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "9 Advance earned income credit payment"},
                    }
                },
                {
                    "account-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Account number"},
                    }
                },
                {
                    "billing-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Billing address"},
                    }
                },
                {
                    "billing-vat-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Billing VAT number"},
                    }
                },
                {
                    "client-vat-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Client VAT number"},
                    }
                },
                {
                    "date",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.DUInvoice, "Invoice date"},
                    }
                },
                {
                    "ein",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "EIN"},
                    }
                },
                {
                    "employer-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Employer address"},
                    }
                },
                {
                    "id-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "ID number"},
                    }
                },
                {
                    "id-no2",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "ID number 2"},
                    }
                },
                {
                    "invoice-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Invoice number"},
                    }
                },
                {
                    "item-po-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Customer purchase order number - item level"},
                    }
                },
                {
                    "line-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Line number"},
                    }
                },
                {
                    "mrz",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Machine-readable zone"},
                    }
                },
                {
                    "name",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.DUInvoice, "Vendor name"},
                    }
                },
                {
                    "part-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Part number"},
                    }
                },
                {
                    "passport-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Passport number"},
                    }
                },
                {
                    "payment-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Payment address"},
                    }
                },
                {
                    "personal-id",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Personal ID"},
                    }
                },
                {
                    "po-number",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "PO number"},
                    }
                },
                {
                    "po-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Customer purchase order number"},
                    }
                },
                {
                    "service-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Service address"},
                    }
                },
                {
                    "shipping-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Shipping address"},
                    }
                },
                {
                    "ssn",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "SSN"},
                    }
                },
                {
                    "tax",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.DUInvoice, "Tax amount"},
                        {DetectionType.DUUtilityBill, "Tax amount"},
                    }
                },
                {
                    "total",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.DUInvoice, "Total amount"},
                    }
                },
                {
                    "vendor-addr",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Vendor address"},
                    }
                },
                {
                    "vendor-vat-no",
                    new Dictionary<DetectionType, string>
                    {
                        {DetectionType.None, "Vendor VAT number"},
                    }
                },
            };

        /// <summary>
        /// Resolves a label in up to three steps and returns at the first hit: type-specific entry,
        /// then None entry, then generic derivation. A null fieldName makes the Mapping lookup
        /// throw ArgumentNullException before the generic fallback is reached.
        /// </summary>
        public static string GetFriendly(DetectionType type, string fieldName)
        {
            // Unknown keys skip both inner lookups and get the generic label; for example
            // "due-date" gives "Due date".
            if (Mapping.TryGetValue(fieldName, out var dictionary))
            {
                // An exact detection-type match wins, so "tax" with DUUtilityBill yields "Tax
                // amount".
                if (dictionary.TryGetValue(type, out var result))
                {
                    return result;
                }

                // With no entry for the requested type, the type-independent label is used. result
                // is reused as the out target, and if this lookup also fails, control leaves the
                // outer if; for example "date" with DUUtilityBill ends as "Date".
                if (dictionary.TryGetValue(DetectionType.None, out result))
                {
                    return result;
                }
            }

            // Reached both for keys absent from Mapping and for keys whose inner table has neither
            // the requested type nor None.
            return GetGenericFriendly(fieldName);
        }

        /// <summary>
        /// Builds a readable label from the key alone, without consulting Mapping.
        /// </summary>
        public static string GetGenericFriendly(string fieldName)
        {
            // Null and empty input are returned as given, so a caller passing null gets null back.
            if (fieldName == null || fieldName.Length == 0)
            {
                return fieldName;
            }

            // Every hyphen becomes a space and all other characters keep their case; for example
            // "ship-date" becomes "ship date".
            var result = fieldName.Replace('-', ' ');
            // Leading digits and spaces are skipped so numbered keys capitalise their first word.
            // For example "12-box-code", now "12 box code", gives index 3. Any character that is
            // neither a digit nor a space counts, including punctuation, which ToUpper leaves as
            // it is.
            var index = result.IndexOf(c => c != ' ' && !char.IsDigit(c));
            // -1 means the text holds only digits and spaces, as with "1-2" becoming "1 2", which
            // is returned with no further change.
            if (index != -1)
            {
                // Rebuilds the string as prefix, upper-cased character and remainder. For "12 box
                // code" with index 3 this is "12 " + "B" + "ox code", giving "12 Box code".
                // char.ToUpper follows the current culture.
                result = $"{result.Substring(0, index)}{char.ToUpper(result[index])}{(index == result.Length ? string.Empty : result.Substring(index + 1))}";
            }

            return result;
        }
    }
}
