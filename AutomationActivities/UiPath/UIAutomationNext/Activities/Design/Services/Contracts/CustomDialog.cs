/*
 * Defines two data carriers: a read-only record pairing application and version reference strings
 * with an object carrying screen content, and a settable dialog description with name, size,
 * scripts and render text.
 */
using System.Collections.Generic;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal class ObjectRepositoryInfo
    {
        public ObjectRepositoryInfo(string applicationReference, string versionReference, UiPath.UIAutomationNext.ObjectWithScreenContent objectWithContent)
        {
            ApplicationReference = applicationReference;
            VersionReference = versionReference;
            ObjectWithContent = objectWithContent;
        }

        public string ApplicationReference { get; }
        public string VersionReference { get; }
        public UiPath.UIAutomationNext.ObjectWithScreenContent ObjectWithContent { get; }
    }

    internal class CustomDialog
    {
        public string Name { get; set; }
        public string Size { get; set; }
        /// <summary>
        /// Scripts has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> Scripts { get; set; }

        public string Render { get; set; }
    }
}
