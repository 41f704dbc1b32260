/*
 * Collects design-time metadata for one activity type through a fluent builder. Each With, Hide or
 * AsCard call either stores a designer or factory type, appends a type-level attribute, or queues
 * an attribute for one property tagged with a Studio profile, and then returns the same instance
 * so calls can be chained. The collected lists are exposed as enumerables to consumers of
 * IActivityMetadata. PropertyAttribute is the immutable record that pairs a property name with the
 * attribute and the profile it applies under.
 */
using System;
using System.Collections.Generic;
using System.Activities.Presentation.PropertyEditing;
using System.ComponentModel;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.Design
{
    internal class ActivityMetadata : IActivityMetadata
    {
        private readonly List<Attribute> _attributes;
        private readonly List<PropertyAttribute> _propertyAttributes;

        public ActivityMetadata(Type activityType)
        {
            Activity = activityType;
            _attributes = new List<Attribute>();
            _propertyAttributes = new List<PropertyAttribute>();
        }

        public Type Activity { get; }

        /// <summary>
        /// Only WithDesigner sets this, and a later call overwrites an earlier one; WithFactory
        /// treats Factory the same way.
        /// </summary>
        public Type Designer { get; private set; }

        public Type Factory { get; private set; }

        public IEnumerable<PropertyAttribute> PropertyAttributes => _propertyAttributes;

        public IEnumerable<Attribute> TypeAttributes => _attributes;

        public ActivityMetadata WithDesigner(Type designerType)
        {
            Designer = designerType;
            return this;
        }

        public ActivityMetadata WithCategory(string category)
        {
            _attributes.Add(new CategoryAttribute(category));
            return this;
        }

        /// <summary>
        /// Both WithColor and AsCard append a separate ActivityInfoAttribute, so calling both
        /// leaves two in TypeAttributes.
        /// </summary>
        public ActivityMetadata WithColor(string color)
        {
            var colorAttribute = new ActivityInfoAttribute
            {
                Color = color
            };
            _attributes.Add(colorAttribute);
            return this;
        }

        public ActivityMetadata WithFactory(Type factoryType)
        {
            Factory = factoryType;
            return this;
        }

        /// <summary>
        /// Unlike WithEditor and WithNonEditableProperty, the profile here has no default and must
        /// be given.
        /// </summary>
        public ActivityMetadata Hide(string propertyName, StudioProfile profile)
        {
            return Add(propertyName, BrowsableAttribute.No, profile);
        }

        public ActivityMetadata WithEditor(string propertyName, Type type, StudioProfile profile = StudioProfile.Any)
        {
            return Add(propertyName, new EditorAttribute(type, typeof(PropertyValueEditor)), profile);
        }

        /// <summary>
        /// Adds two entries for the same property, Browsable.Yes and ReadOnly.Yes, so the property
        /// stays visible in the grid but cannot be edited.
        /// </summary>
        public ActivityMetadata WithNonEditableProperty(string propertyName, StudioProfile profile = StudioProfile.Any)
        {
            Add(propertyName, BrowsableAttribute.Yes, profile);
            Add(propertyName, ReadOnlyAttribute.Yes, profile);
            return this;
        }

        /// <summary>
        /// Every call appends; duplicates for the same property and profile are not merged or
        /// checked.
        /// </summary>
        private ActivityMetadata Add(string propertyName, Attribute attribute, StudioProfile profile)
        {
            _propertyAttributes.Add(new PropertyAttribute(propertyName, attribute, profile));
            return this;
        }

        internal ActivityMetadata AsCard(string color, Type type)
        {
            var activityInfoAttribute = new ActivityInfoAttribute
            {
                Color = color,
                CardInformationProvider = type,
                IsCard = true
            };
            _attributes.Add(activityInfoAttribute);
            return this;
        }
    }

    internal class PropertyAttribute
    {
        public PropertyAttribute(string propertyName, Attribute attribute, StudioProfile profile)
        {
            PropertyName = propertyName;
            Attribute = attribute;
            Profile = profile;
        }

        public string PropertyName { get; }

        public Attribute Attribute { get; }

        public StudioProfile Profile { get; }
    }
}
