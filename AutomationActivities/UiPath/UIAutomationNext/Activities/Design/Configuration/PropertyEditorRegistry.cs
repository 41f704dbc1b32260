/*
 * Supplies the property editor choices for several design-time model types and registers one
 * shared property resolver for three of them. GetEditors is a lazy iterator that yields one
 * metadata entry per type and property name pair. It does not read its profile argument, so every
 * profile gets the same list. RegisterResolver hands a single ModelPropertyResolver instance to
 * the global PropertyRegistry for each registered type.
 */
using System.Collections.Generic;
using UiPath.Shared.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.PropertyEditors;
using UiPath.UIAutomationNext.Activities.Design.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Configuration
{ 
    internal static class PropertyEditorRegistry
    {
        /// <summary>
        /// Because of yield return, nothing is built until the caller enumerates, and each
        /// enumeration creates new metadata objects. Property names are plain strings the compiler
        /// does not check, so they must match the property names on the model types.
        /// </summary>
        public static IEnumerable<IPropertyEditorMetadata> GetEditors(StudioProfile profile)
        {
            yield return new PropertyEditorMetadata<PointOffset>("Position")
                .WithEditor<LocalizedEnumPropertyEditor>();

            yield return new PropertyEditorMetadata<PointOffset>("X")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<PointOffset>("Y")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("CvTextArgument")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("CvType")
                .WithEditor<ReadonlyEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("FuzzySelectorArgument")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("IsResponsive")
                .WithEditor<BoolEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("SearchSteps")
                .WithEditor<FlaggedEnumPropertyEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("NativeTextArgument")
                .WithEditor<TextMatchCaseEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("WaitForReadyArgument")
                .WithEditor<EnumPropertyEditor>();

            yield return new PropertyEditorMetadata<TargetAnchorable>("Visibility")
                .WithEditor<ElementVisibilityEditor>();

            // These five entries repeat the TargetAnchorable names with the same editors.
            // TargetAnchorable also maps IsResponsive, WaitForReadyArgument and Visibility.
            yield return new PropertyEditorMetadata<AnchorPresentationInfo>("CvTextArgument")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<AnchorPresentationInfo>("CvType")
                .WithEditor<ReadonlyEditor>();

            yield return new PropertyEditorMetadata<AnchorPresentationInfo>("FuzzySelectorArgument")
                .WithEditor<TextEditor>();

            yield return new PropertyEditorMetadata<AnchorPresentationInfo>("SearchSteps")
                .WithEditor<FlaggedEnumPropertyEditor>();

            yield return new PropertyEditorMetadata<AnchorPresentationInfo>("NativeTextArgument")
                .WithEditor<TextMatchCaseEditor>();

            yield return new PropertyEditorMetadata<VerifyExecutionOptions>("Retry")
                .WithEditor<BoolPropertyEditor>();

            yield return new PropertyEditorMetadata<VerifyExecutionOptions>("Mode")
                .WithEditor<VerifyExecutionModeEditor>();
        }

        public static void RegisterResolver()
        {
            // One resolver instance serves all three types. NExtractData gets a resolver here but
            // has no entries in GetEditors, while AnchorPresentationInfo and
            // VerifyExecutionOptions have editors but are not registered here.
            var modelResolver = new ModelPropertyResolver();
            PropertyRegistry.Register.Register(typeof(TargetAnchorable), modelResolver);
            PropertyRegistry.Register.Register(typeof(PointOffset), modelResolver);
            PropertyRegistry.Register.Register(typeof(NExtractData), modelResolver);
        }
    }
}
