using System.Linq;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternDataFactory : IPatternDataFactory
    {
        private readonly ITagIdService _tagIdService;

        public PatternDataFactory(ITagIdService tagIdService)
        {
            _tagIdService = tagIdService;
        }

        public PatternData From(XElement xml)
        {
            // The root is built with a null parent, which gives the whole tree one root.
            var ret = CreateInternal(null, xml);
            // The root keeps its context id but maxLevel is always forced back to the default,
            // whatever the XML sets.
            ret.Context = new PatternData.InternalContext(ret.Context?.Id, PatternConstants.MaxLevelDefaultValue); // Set only the Id to the root context
            return ret;
        }
        public PatternData From(string data)
        {
            var doc = XDocument.Parse(data);
            return From(doc.Root);
        }
        #region privates

        /// <summary>
        /// Creates a new <see cref="PatternData"/>
        /// </summary>
        /// <param name="parent">The parent <see cref="PatternData"/> or null if this is the root pattern</param>
        /// <param name="xml"> The xml <see cref="XElement"/> that contains the match pattern</param> 
        /// <returns>A new <see cref="PatternData"/></returns>
        private PatternData CreateInternal(PatternData parent, XElement xml)
        {
            // All non-uipath namespace attributes are treated as pattern attributes
            var attributes = xml.Attributes().Where(attr => attr.Name.NamespaceName != PatternConstants.UipathNamespace)
                    .Select(xAttr => PatternAttributeFactory.FromXml(xAttr, xml));
            // Attributes are split by namespace: uipath attributes form the context and all others
            // become compare attributes, so each attribute lands in exactly one group.
            var context = PatternContextFactory.From(xml.Attributes().Where(attr => attr.Name.NamespaceName == PatternConstants.UipathNamespace));
            var nodeData = new PatternData(_tagIdService.GetTagForPattern(xml.Name.LocalName, xml.Name.NamespaceName), attributes, context, parent, _tagIdService);

            // Children are built recursively in document order, which matches the depth of the
            // XML.
            foreach(var child in xml.Elements())
            {
                nodeData.AddChild(CreateInternal(nodeData, child));
            }
            return nodeData;
        }

        #endregion

    }
}
