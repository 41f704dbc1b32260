/*
 * Backs the metadata editor. The text shown is the stored metadata with tabs and line breaks added
 * for reading, and the text read back has every tab and line break removed. Window must be
 * assigned before OnWindowLoaded or any XmlMetadata access.
 */
using System;
using System.Text;
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class EditMetadataWindowViewModel : BaseViewModel
    {
        private readonly string _initialMetadata;

        public EditMetadataWindowViewModel(string xmlMetadata)
        {
            _initialMetadata = xmlMetadata;
        }

        public IEditMetadataWindow Window { get; set; }

        public string XmlMetadata
        {
            get => DeprettifyXml(Window.XmlMetadata);
            set => Window.XmlMetadata = PrettifyXml(value);
        }

        public void OnWindowLoaded() => XmlMetadata = _initialMetadata;

        /// <summary>
        /// For example, "&lt;row&gt;&lt;column&gt;" becomes a tab, &lt;row&gt;, a line break, a
        /// tab, &lt;column&gt; and a line break, since every '&gt;' gets a line break after it.
        /// </summary>
        private static string PrettifyXml(string xmlText)
        {
            var b = new StringBuilder(xmlText);
            b.Replace("<row", "\t<row");
            b.Replace("</row>", "\t</row>");
            b.Replace("<column", "\t<column");
            b.Replace("</column>", "\t</column>");
            b.Replace("<webctrl", "\t\t<webctrl");
            b.Replace("</webctrl>", "\t\t</webctrl>");
            b.Replace(">", ">" + Environment.NewLine);
            return b.ToString();
        }

        /// <summary>
        /// Removing all tabs and line breaks also drops any that were part of the metadata itself.
        /// </summary>
        private static string DeprettifyXml(string xmlText)
        {
            var b = new StringBuilder(xmlText);
            b.Replace("\t", "");
            b.Replace(Environment.NewLine, "");
            return b.ToString();
        }
    }
}
