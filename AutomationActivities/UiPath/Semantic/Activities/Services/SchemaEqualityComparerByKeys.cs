/*
 * Decides whether two schemas describe the same shape by comparing their plain element keys and
 * their table column layouts, ignoring values and ordering. Equals needs both the element check
 * and the table check to pass. Element keys are compared without regard to case, while table
 * column names are compared as written. The single shared instance is reached through Default,
 * because the constructor is private.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class SchemaEqualityComparerByKeys : IEqualityComparer<Schema>
    {
        public static IEqualityComparer<Schema> Default = new SchemaEqualityComparerByKeys();

        private SchemaEqualityComparerByKeys() { }

        /// <summary>
        /// The table check runs only when the element check passes, because of the short-circuit
        /// &amp;&amp;.
        /// </summary>
        public bool Equals(Schema schema1, Schema schema2)
        {
            return EqualsByElements(schema1, schema2)
                && EqualsByTables(schema2, schema1);
        }

        public int GetHashCode(Schema obj) => obj.GetKeysHashCode();

        private static bool EqualsByTables(Schema schema1, Schema schema2)
        {
            if (schema1?.Tables == null && schema2?.Tables == null)
            {
                return true;
            }

            if (schema1?.Tables == null || schema2?.Tables == null)
            {
                return false;
            }

            if (schema1.Tables.Length != schema2.Tables.Length)
            {
                return false;
            }

            // Each table becomes one string of its sorted column names, and these strings are then
            // sorted, so column order and table order are both ignored. For example, tables (B,A)
            // and (A,B) both become "A,B" and compare equal.
            var schema1Tables = schema1.Tables.Select(e => string.Join(",", e.GetColumns().OrderBy(col => col))).OrderBy(e => e);
            var schema2Tables = schema2.Tables.Select(e => string.Join(",", e.GetColumns().OrderBy(col => col))).OrderBy(e => e);
            return schema1Tables.SequenceEqual(schema2Tables);
        }

        private static bool EqualsByElements(Schema schema1, Schema schema2)
        {
            if (schema1?.PlainElements == null
                && schema2?.PlainElements == null)
            {
                return true;
            }

            if (schema1?.PlainElements == null || schema2?.PlainElements == null)
            {
                return false;
            }

            if (schema1.PlainElements.Length != schema2.PlainElements.Length)
            {
                return false;
            }

            // Element keys are lowercased on both sides, so "Name" and "NAME" count as the same
            // key. The earlier length check stops a schema with extra elements from passing.
            var schema1ElementsSet = (schema1.PlainElements.Select(e => e.Key.ToLowerInvariant()).ToSet());
            return schema2.PlainElements.All(e => schema1ElementsSet.Contains(e.Key.ToLowerInvariant()));
        }
    }
}
