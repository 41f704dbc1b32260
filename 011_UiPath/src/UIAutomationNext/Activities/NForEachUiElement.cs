using System;
using System.Activities;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ExtractData;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Runs its body for each UI element an extraction finds in the target, in the order of the
    /// extracted rows, the elements of the rows the filter keeps only, up to the limit.
    /// </summary>
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameForEachUiElement))]
    public class NForEachUiElement : TargetBase, IDataExtractionActivity
    {
        private readonly Lazy<IDataExtractionService> _dataExtractionService;
        private readonly Lazy<IDriverService> _driverService;
        private readonly Variable<UiNodeInfoEnumerator> _elements = new Variable<UiNodeInfoEnumerator>();

        public NForEachUiElement() : this(null) { }

        internal NForEachUiElement(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _dataExtractionService = CreateService<IDataExtractionService>(serviceResolver);
            _driverService = CreateService<IDriverService>(serviceResolver);
        }

        /// <summary>What the extraction reads of the elements, as the wizard wrote it.</summary>
        [Browsable(false)]
        public InArgument<string> ExtractMetadata { get; set; }

        /// <summary>The columns and their formats, as the wizard wrote them.</summary>
        [Browsable(false)]
        public InArgument<string> ExtractDataSettings { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyLimitType))]
        public LimitType LimitExtractionTo { get; set; }

        /// <summary>The most elements to go through; 0 goes through all.</summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        public InArgument<int> MaximumResults { get; set; }

        [Browsable(false)]
        public TargetAnchorable NextLink { get; set; }

        /// <summary>The conditions on the extracted values of a row for its element to be used.</summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        public FilterArgument Filter { get; set; }

        [Browsable(false)]
        public ActivityAction<UiElement> Body { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            Filter?.RegisterArguments(metadata);
            metadata.AddImplementationVariable(_elements);
        }

        internal override Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            var maximum = LimitExtractionTo == LimitType.None ? 0 : (MaximumResults == null ? 0 : context.Get(MaximumResults));
            var request = new ExtractDataRequest
            {
                TargetSearchFunction = () => SearchNodeAsync(runtimeContext, cancellationToken),
                Metadata = context.Get(ExtractMetadata),
                ExtractDataSettings = ExtractDataSettings == null ? null : context.Get(ExtractDataSettings),
                DataTable = new DataTable(),
                Limit = new DataLimit { Type = maximum > 0 ? LimitType.Max : LimitType.None, Count = maximum },
                SessionId = Guid.NewGuid().ToString()
            };
            var elements = new UiNodeInfoEnumerator(request, Filter, _dataExtractionService.Value, _driverService.Value,
                runtimeContext.GetExecuteTimeout(), ContinueOnError != null && context.Get(ContinueOnError), cancellationToken);
            return Task.FromResult<ActivityResult>(new ActivityResult<UiNodeInfoEnumerator>(runtimeContext, null, elements));
        }

        internal override void OnScopeEndExecute(NativeActivityContext context, ActivityResult result)
        {
            base.OnScopeEndExecute(context, result);
            if (result is not ActivityResult<UiNodeInfoEnumerator> elementsResult)
            {
                return;
            }

            // The filter's values are read here, before the first rows are extracted and filtered.
            Filter?.SaveValues(context);
            _elements.Set(context, elementsResult.Value);
            ScheduleNext(context);
        }

        /// <summary>
        /// The element of a row is the one its first column was read from.
        /// </summary>
        private void ScheduleNext(NativeActivityContext context)
        {
            var elements = _elements.Get(context);
            if (Body?.Handler == null || !elements.MoveNext())
            {
                return;
            }

            var element = elements.Current[elements.ColumnFormats[0].ReferenceName];
            element.EnsureUiElement();
            context.ScheduleAction(Body, element.UiElement, OnBodyCompleted, OnFault);
        }

        private void OnBodyCompleted(NativeActivityContext context, ActivityInstance completedInstance) => ScheduleNext(context);

        private void OnFault(NativeActivityFaultContext faultContext, Exception propagatedException, ActivityInstance propagatedFrom)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(propagatedException).Throw();
        }
    }
}
