/*
 * Parses a whole pattern document into a Pattern made of metadata, match data and optional
 * actions. The string overload removes XML comments first. The metadata and pattern sections are
 * required, while a missing actions section gives null actions. Section lookups ignore namespaces.
 * Match data is built by the injected IPatternDataFactory, and frameworkInfoType is passed only to
 * the actions builder.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternFactory : IPatternFactory
    {
        private readonly IPatternDataFactory _patternDataFactory;

        public PatternFactory(IPatternDataFactory factory)
        {
            _patternDataFactory = factory;
        }

        public Pattern From(string data, Type frameworkInfoType)
        {
            var doc = XDocument.Parse(data);
            //remove comments
            doc.DescendantNodes().OfType<XComment>().Remove();

            return From(doc.Root, frameworkInfoType);
        }
        public Pattern From(XElement xml, Type frameworkInfoType)
        {
            var metadataXml = xml.ElementIgnoreNamespace(PatternConstants.MetadataTag);
            if (metadataXml == null)
            {
                throw new UnsupportedPatternException("Invalid or missing metadata node");
            }
            var metaData = PatternMetadataBuilder.From(metadataXml);

            var patternXml = xml.ElementIgnoreNamespace(PatternConstants.DataTag);
            // Only the first child node of the pattern section becomes the match root, and later
            // siblings are ignored. A leading comment would fail this check, which is why the
            // string overload strips comments.
            if (patternXml == null || !(patternXml.FirstNode is XElement root))
            {
                throw new UnsupportedPatternException("Invalid or missing pattern node");
            }
                
            var patternData = _patternDataFactory.From(root);

            var actionsXml = xml.ElementIgnoreNamespace(PatternConstants.ActionsTag);
            var actions = actionsXml != null ? PatternActionsBuilder.FromXml(actionsXml, frameworkInfoType) : null;

            return new Pattern(metaData, patternData, actions);
        }
    }
}
