/*
 * Pairs a DataTable with a string-keyed map of cell type and dropdown details, and carries the UI
 * node, process, window and addresses linked to that table. JSON output keeps only the table and
 * the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models
{
    internal class DataTableCellTypeInfo
    {
        public Type CellType { get; set; }
        public bool IsDropdown { get; set; }
        public string[] DropdownOptions { get; set; }            
    }

    internal class ExcelDataTableInfo: IDataTableDetectionData
    {
        /// <summary>
        /// The fields marked JsonIgnore are left out of JSON, so they come back as defaults after a
        /// JSON round trip.
        /// </summary>
        [JsonIgnore]
        public IUiNodeX Node { get; set; }
            
        [JsonIgnore]
        public int ProcessId { get; set; }

        [JsonIgnore]
        public int WindowHandle { get; set; }

        [JsonIgnore]
        public string SelectionAddress { get; set; }
            
        [JsonIgnore]
        public string WriteAddress { get; set; }
        
        public DataTable DataTable { get; set; }

        public Dictionary<string, DataTableCellTypeInfo> CellTypes { get; set; }
    }
}
