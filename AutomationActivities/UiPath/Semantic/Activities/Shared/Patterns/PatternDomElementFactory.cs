/*
 * Wraps the elements of a DOMCache in PatternDomElement nodes linked parent to child, using a
 * breadth-first walk. The walk starts from the given root element. With no root, it starts from
 * every element whose parent id is empty or absent from the cache. Each element is wrapped exactly
 * once through a dictionary, and children are attached as their parent is visited. Tags are
 * aggregated only after the whole walk ends. ClearDom is called on the shared tag id service
 * before any DOM tag is requested.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternDomElementFactory : IPatternDomElementFactory
    {
        private readonly ITagIdService _tagIdService;

        public PatternDomElementFactory(ITagIdService tagIdService)
        {
            _tagIdService = tagIdService;
        }

        public IList<PatternDomElement> From(DOMCache dom, WebElementDataExtraAttributesIndexes extraAttributesIndexes, WebElementData rootElement)
        {
            _tagIdService.ClearDom();

            // The dictionary maps each element to a single wrapper. A child wrapped while its
            // parent is visited is therefore the same object that is later dequeued and given
            // children of its own.
            var elements = new Dictionary<WebElementData, PatternDomElement>();
            // Each element is enqueued at most once, so the loop ends even if extraction ids form
            // a cycle.
            var visitedElements = new HashSet<WebElementData>();
            // Although named stack, this is a FIFO queue, so the walk is breadth-first.
            var stack = new Queue<WebElementData>();
            var Enqueue = new System.Action<WebElementData>((WebElementData elem) => {
                if(visitedElements.Add(elem))
                {
                    stack.Enqueue(elem);
                }
            });
            if(rootElement == null)
            {
                // Elements whose parent id points outside the cache are treated as roots too, so
                // they are still wrapped and walked.
                dom.Elements.Where(element => element.ParentElementExtractionId.IsNullOrEmpty() || !dom.ElementsByExtractionId.ContainsKey(element.ParentElementExtractionId)).ForEach(Enqueue);
            }
            else
            {
                Enqueue(rootElement);
            }
            while(stack.Count > 0)
            {
                var elem = stack.Dequeue();
                var added = elements.GetOrAddValue(elem, () => new PatternDomElement(elem, _tagIdService.GetTagForDom(elem.Tag), extraAttributesIndexes));

                if(dom.ElementsByParentExtractionId.TryGetValue(elem.ElementExtractionId, out var children) && children != null)
                {
                    foreach(var child in children)
                    {
                        var domEle = elements.GetOrAddValue(child, () => new PatternDomElement(child, _tagIdService.GetTagForDom(child.Tag), extraAttributesIndexes));
                        added.AddChild(domEle);
                        Enqueue(child);
                    }
                }
            }
            var ret = elements.Values.ToList();
            // This runs only after every child has been attached.
            ret.ForEach(e => e.AggregateTags());
            return ret;
        }
    }
}
