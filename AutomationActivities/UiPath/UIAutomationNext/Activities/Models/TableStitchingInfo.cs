/*
 * Data holders with no logic. Each TableStitchingInfo pairs a CvTableData with its DataTable plus
 * Order and VerticalSearch values, and FullTableStitchingInfo groups a list of them with
 * SecondRowBottom.
 */
using System.Collections.Generic;
using System.Data;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class TableStitchingInfo
    {
        public CvTableData CvTableData { get; set; }
        public DataTable DataTable { get; set; }
        public int Order { get; set; }
        public int VerticalSearch { get; set; }
    }

    class FullTableStitchingInfo
    {
        public List<TableStitchingInfo> StitchingInfos { get; set; }
        public int SecondRowBottom { get; set; }
    }
}
