/*
 * Meters a semantic activity through the current operation context. StartAsync opens an operation
 * for the context's feature and returns its ID, and ConsumeAsync later consumes the operation ID
 * stored on the context. The context is fetched from the context service on each call, so that
 * service must already be initialized. Starting turns a failed result into a ConsumptionException,
 * while consuming only logs its result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Services;

internal class SemanticActivityConsumptionService : ISemanticActivityConsumptionService
{
    private readonly IOperationConsumptionService _consumptionService;
    private readonly IOperationContextService _contextService;
    private readonly ITaggedLogger _logger;
    
    public SemanticActivityConsumptionService(
        IOperationConsumptionService consumptionService,
        IOperationContextService contextService,
        ITaggedLoggerFactory loggerFactory)
    {
        _consumptionService = consumptionService;
        _contextService = contextService;
        _logger = loggerFactory.Create<SemanticActivityConsumptionService>();
    }

    /// <summary>
    /// Each read asks the strategy again, so both methods copy the value into a local and their
    /// checks and calls use the same context.
    /// </summary>
    private OperationContext Context => _contextService.GetCurrentContext();
    
    public async Task<string?> StartAsync(CancellationToken token)
    {
        var context = Context;
        // The enum's default (zero) value counts as "feature not set".
        if (context.Feature == default)
        {
            throw new ConsumptionException("Consumption type not set on context.");
        }

        _logger.Debug?.Write($"Start operation for feature: {context.Feature}.");
        // Passing null as the previous operation ID means the new operation is not linked to an
        // earlier one.
        var result = await _consumptionService.StartOperationAsync(context.Feature, null, token);
        
        // Cancellation is checked after the call returns and yields null rather than an exception,
        // even if the operation was started successfully.
        if (token.IsCancellationRequested)
        {
            return null;
        }
        
        if (result.IsSuccessful == false)
        {
            // When the result has no description, the message falls back to the generic resource
            // string.
            throw new ConsumptionException(result.Result.GetDescription() ?? UiPath_UIAutomationNext.UnexpectedConsumeError);
        }

        _logger.Debug?.Write($"Use operation: {result.OperationId}.");
        return result.OperationId;
    }

    public async Task ConsumeAsync(CancellationToken token)
    {
        var context = Context;
        if (string.IsNullOrWhiteSpace(context.OperationId))
        {
            // The caller must store the ID returned by StartAsync on the context before calling
            // this method.
            throw new InvalidOperationException("Operation ID not set on context.");
        }
        
        // The returned result is not acted on, so a failed consume is only written to the debug
        // log and does not throw.
        var consumeOperationResult = await _consumptionService.ConsumeOperationAsync(
            context.Feature,
            context.OperationId,
            token);
        
        _logger.Debug?.Write(
            $"Consume operation: {context.OperationId}, feature: {context.Feature}. Result: {consumeOperationResult}.");
    }
}
