/*
 * Models one node of a pattern tree: a tag, the attributes an element must satisfy, and child
 * nodes attached through AddChild. Each node keeps a bit set of the tag ids in its subtree, which
 * matching code uses to skip elements, and a cached pre-order list of itself and all nodes beneath
 * it.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class PatternData
{
    private readonly ITagIdService _tagIdService;
    private List<PatternData> _children;
    private List<PatternData> _patternsList;

    public PatternData(PatternElementTag tag, IEnumerable<PatternAttribute> attributes,
        InternalContext context, PatternData parent, ITagIdService tagIdService)
    {
        Attributes = attributes.ToList();
        Parent = parent;
        Context = context;
        Tag = tag;
        IsArray = tag.Type == PatternElementTagType.Array;
        IsAny = tag.Type == PatternElementTagType.Any;
        // Array and Any nodes add no bit of their own, so only concrete tags appear in the set.
        ChildrenTags = new TagFlags();
        if (!IsAny && !IsArray)
        {
            ChildrenTags.SetBit(Tag.Id);
        }

        _tagIdService = tagIdService;
    }

    public PatternElementTag Tag { get; }
    public IReadOnlyList<PatternAttribute> Attributes { get; }

    public IReadOnlyList<PatternData> Children => _children;

    public InternalContext Context { get; set; }
    public PatternData Parent { get; }
    public TagFlags ChildrenTags { get; }

    public bool IsArray { get; }

    public bool IsAny { get; }

    public IReadOnlyList<PatternData> Patterns => _patternsList ??= GetPatternsInternal().ToList();

    public void AddChild(PatternData child)
    {
        _children ??= new List<PatternData>();
        _children.Add(child);

        // The child's flags are merged as they stand now, so the child's subtree should be fully
        // built before it is attached or the parent's set misses those tags.
        ChildrenTags.Or(child.ChildrenTags);
    }

    private IEnumerable<PatternData> GetPatternsInternal()
    {
        yield return this;

        if (Children == null)
        {
            yield break;
        }

        foreach (var child in Children)
        {
            foreach (var childPattern in child.Patterns)
            {
                yield return childPattern;
            }
        }
    }


    /// <summary>
    /// An Array node never matches an element itself and Any skips the tag check; with no
    /// attributes every element passes, since All on an empty list is true.
    /// </summary>
    public bool Match(PatternDomElement patternNode, IAttributeComparer comparer)
    {
        if (IsArray)
        {
            return false;
        }
        
        if(!IsAny && !_tagIdService.AreEqual(Tag, patternNode.Tag))
        {
            return false;
        }

        return Attributes.All(a => comparer.Compare(a.CompareType, 
            patternNode.GetAttribute(a.Name), a.Value));
    }

    internal record InternalContext(string Id, int MaxLevel);
}
