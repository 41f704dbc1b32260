/*
 * Builds a GetOCRText with the shared target defaults, then sets its OCR engine from the designer
 * settings. It is marked for Win32 and Uwp filtering.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using System.Windows;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="GetOCRText"/> activity.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Win32 | ActivityFilterType.Uwp)]
    public sealed class GetOCRTextWithBodyFactory : TargetActivityFactory<GetOCRText>
    {
        public override GetOCRText Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);
            // When the target is not a WorkflowViewElement, a null context is passed and the
            // engine comes from the default path.
            activity.OCREngine = OcrUtils.GetSettingsEngineOrDefault((target as System.Activities.Presentation.WorkflowViewElement)?.Context);
            return activity;
        }
    }
}
