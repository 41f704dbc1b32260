/*
 * Data holders with no logic. TextStitchingInfo carries words with Order, VerticalSearch and
 * ImageHeight values, and StitchingInfo groups a list of them with SecondRowBottom.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class TextStitchingInfo
    {
        public int Order { get; set; }
        public int VerticalSearch { get; set; }
        public IEnumerable<WordInfoModel> Texts { get; set; }
        public int ImageHeight { get; set; }
    }

    class StitchingInfo
    {
        public List<TextStitchingInfo> StitchingInfos { get; set; }
        public int SecondRowBottom { get; set; }
    }
}
