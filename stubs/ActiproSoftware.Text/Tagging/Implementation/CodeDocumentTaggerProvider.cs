// Stand-in for ActiproSoftware.Text.Tagging.Implementation.CodeDocumentTaggerProvider of the third-party syntax editor: the language service that gives each document a tagger of a type.
using System;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    public class CodeDocumentTaggerProvider<T>
    {
        public CodeDocumentTaggerProvider(Type taggerType)
        {
            TaggerType = taggerType;
        }

        public Type TaggerType { get; }
    }
}
