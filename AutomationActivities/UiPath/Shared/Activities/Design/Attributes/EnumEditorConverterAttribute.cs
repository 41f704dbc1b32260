using System;

namespace UiPath.Shared.Activities.Design.Attributes
{
    /// <summary>
    /// Names the converter between an enum that the designer edits and the value that the activity
    /// stores; the converter implements <see cref="IEnumEditorConverter{TInput, TOutput}"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    internal class EnumEditorConverterAttribute : Attribute
    {
        public EnumEditorConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public Type ConverterType { get; }
    }
}
