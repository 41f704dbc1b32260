/*
 * Settable SAP tree node info that also acts as select-item info. Items maps to AllPaths and
 * SelectedItem maps to Path.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    class SAPTreeNodeInfo : ISAPTreeNodeInfo, ISelectItemInfo
    {
        public IEnumerable<string> AllPaths { get; set; }
        public string Path { get; set; }


        public IEnumerable<string> Items => AllPaths;

        public string SelectedItem => Path;

        /// <summary>
        /// Always true, whatever the paths hold.
        /// </summary>
        public bool IsSelectionPossible => true;
    }
}
