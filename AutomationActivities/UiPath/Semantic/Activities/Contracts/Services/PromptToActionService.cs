/*
 * Runs natural-language prompts against one browser node through a screen-acting service that
 * returns the actions to take. For each prompt the code captures a semantic snapshot of the page:
 * its DOM elements, screenshot, URL and title. It sends that snapshot, together with earlier
 * steps, to the generator service and then executes the returned actions one by one. When loop
 * execution is enabled, a fresh snapshot is taken after each step and the prompt is sent again.
 * This repeats until the service reports a final step, an iteration or time limit is hit, or an
 * error stops it. All per-run state lives in one mutable context record created per request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Utils;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Contracts.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using ExceptionDispatchInfo = System.Runtime.ExceptionServices.ExceptionDispatchInfo;

namespace UiPath.Semantic.Activities.Contracts.Services
{
    /// <inheritdoc cref="IPromptToActionService"/>
    internal class PromptToActionService : IPromptToActionService
    {
        #region Public methods

        /// <summary>
        /// Processes the request's prompts in order and returns one PromptEntryResponse per prompt.
        /// Each prompt's response may hold several loop iterations. With continue-on-error
        /// disabled, any exception escapes to the caller. With it enabled, the failure becomes a
        /// single error entry and the remaining prompts are not run, because the catch sits outside
        /// the loop.
        /// </summary>
        public async Task<PromptToActionResponse> ExecuteAsync(PromptToActionRequest request, CancellationToken token)
        {
            var responses = new List<PromptEntryResponse>();

            PromptEntry currpromptEntry = null;
            PromptToActionContext context = null;
            try
            {
                // The target node is fetched and scrolled into view before anything else. The
                // context falls back to request.Node when no browser node is returned.
                var targetNode = await _driverAsyncService.GetBrowserNodeAsync(request.Node);
                await _driverAsyncService.BringIntoViewAsync(targetNode);

                var serviceUrls = await GetServiceUrlsAsync(request);
                // The context is created once and shared by all prompts. Its StartTime, used by
                // the timeout check, therefore counts from here rather than from each prompt.
                context = new PromptToActionContext
                {
                    Consumer = request.Consumer,
                    Node = targetNode ?? request.Node,
                    EnableHighlights = request.EnableHighlights,
                    InputMethod = request.InteractionMode.ToInputMethod(),
                    ActOnScreenUrl = serviceUrls.ActOnScreenUrl,
                    ScreenExtractUrl = serviceUrls.ScreenExtractUrl,
                    Logger = request.Logger,
                    LogLevel = request.LogLevel,
                    IsBrowser = true,
                    IsContinueOnErrorEnabled = request.IsContinueOnErrorEnabled,
                    MaxIterations = request.CustomConfig?.MaxIterations ?? 0,
                    ModelName = request.CustomConfig?.ModelName,
                    TimeoutInSeconds = request.CustomConfig?.Timeout ?? 0
                };

                foreach (var prompt in request.Prompts)
                {
                    currpromptEntry = prompt;
                    // A cancellation seen between prompts ends the whole call with null instead of
                    // a partial response.
                    if (token.IsCancellationRequested)
                    {
                        _logger.Debug?.Write($"ExecuteAsync ::: CANCELED");
                        return null;
                    }

                    // Per-prompt state is reset so that history and the iteration counter from the
                    // previous prompt do not leak into this one. A prompt without an id gets a new
                    // Guid here.
                    context.Prompt = prompt;
                    context.PromptId = prompt.PromptId ?? Guid.NewGuid();
                    context.PreviousSteps.Clear();
                    context.LoopIteration = 0;

                    context.Log(string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.StartExecutingPrompt, prompt.Prompt));
                    _logger.Debug?.Write($"ExecutePromptInternalAsync ::: START prompt={prompt.Prompt}, promptId={context.PromptId}, parameter={prompt.Parameter}, action={prompt.Action}");
                    // refreshDOM is false, so a semantic cache left in the context by the previous
                    // prompt is reused. A new snapshot is taken only when none exists or when this
                    // attempt fails.
                    var response = await ExecutePromptInternalAsync(context, false, token);
                    responses.Add(response);
                }
            }
            catch (Exception ex)
            {
                // Logged first, so that the exception is recorded even when it is rethrown just
                // below.
                _logger.Exception(ex);
                if (!request.IsContinueOnErrorEnabled)
                {
                    throw;
                }

                // When the failure happens before the loop reaches any prompt, currpromptEntry is
                // still null. The error is then attributed to the first prompt, or to none if
                // Prompts is null.
                var errorResponse = new PromptEntryResponse
                {
                    Prompt = currpromptEntry ?? request.Prompts?.FirstOrDefault(),
                    Iterations = new PromptEntryIterationResponse[]
                    {
                        new()
                        {
                            LoopIteration = 0,
                            ExecutionException = ex.ToTelemetryException()
                        }
                    }
                };

                responses.Add(errorResponse);
            }
            finally
            {
                // The debugger is attached lazily in ExecutePromptInternalAsync and only for
                // background-event input. The flag is checked here so that detaching is attempted
                // only when that attach succeeded.
                if (context?.IsDebuggerAttached ?? false)
                {
                    _logger.Debug?.Write($"ExecuteAsync ::: detach debugger");

                    var wasDetached = await _driverAsyncBrowserService.DetachDebuggerAsync(request.Node);
                }
            }

            // Responses are returned in the order the prompts were processed. A trailing error
            // entry is included when continue-on-error caught a failure.
            return new PromptToActionResponse
            {
                PromptResponses = responses.ToArray()
            };
        }

        #endregion

        #region Main logic

        /// <summary>
        /// Runs one iteration of a prompt and recurses for further loop iterations or for a single
        /// retry. refreshDOM is true for every loop iteration after the first and for the retry,
        /// and false for the first attempt. That flag decides whether a failure is retried once or
        /// reported.
        /// </summary>
        private async Task<PromptEntryResponse> ExecutePromptInternalAsync(
            PromptToActionContext context,
            bool refreshDOM,
            CancellationToken token)
        {
            var prompt = context.Prompt;
            // A snapshot is taken when the caller asks for one, or when the context has none yet,
            // which is the case for the very first prompt.
            if (refreshDOM || (context.SemanticCache is null))
            {
                // we need an up-to-date DOM
                var wasContextSwitched = await RefreshContextAsync(context, token);
                // When no snapshot could be obtained, the response carries only the prompt and no
                // iterations, and no exception is raised.
                if (token.IsCancellationRequested || context.SemanticCache is null)
                {
                    return new PromptEntryResponse
                    {
                        Prompt = prompt
                    };
                }
            }

            PromptEntryIterationResponse[] promptIterationResponses = null;
            Exception exception = null;
            try
            {
                // PreviousSteps is copied into an array so that later additions to the context
                // list do not change the request already built.
                var body = new PromptToActivitiesRequest
                {
                    Consumer = context.Consumer,
                    Prompt = prompt.Prompt,
                    Dom = context.DOMElements,
                    Url = context.Url,
                    PageTitle = context.Title,
                    PreviousSteps = context.PreviousSteps.ToArray(),
                    Image = context.SemanticCache.GetImageBase64(),
                    ModelName = context.ModelName,
                    PromptId = context.PromptId
                };

                var prompts = await _promptToActivitiesGeneratorService.GenerateWithCustomServiceAsync(
                    body,
                    context.ActOnScreenUrl,
                    token);

                if (token.IsCancellationRequested)
                {
                    _logger.Debug?.Write($@"ExecutePromptInternalAsync ::: EXIT CANCELLED");
                    return null;
                }

                // Throwing here sends a service-side error through the same catch as execution
                // errors. A first attempt is therefore retried with a fresh DOM.
                if (prompts.IsError)
                {
                    _logger.Debug?.Write($@"ExecutePromptInternalAsync ::: GenerateAsync FAILED to generate actions with errorMessage={prompts.ErrorMessage}");
                    throw new UiAutomationException(prompts.ErrorMessage);
                }
                _logger.Debug?.Write($@"ExecutePromptInternalAsync ::: GenerateAsync OK with StepDescription={prompts.StepDescription}");

                // The debugger is attached only once per request, before the first action, and
                // only when input uses background events. ExecuteAsync detaches it at the end.
                if ((context.IsDebuggerAttached == false) && (context.InputMethod == InputMethod.BackgroundEvents))
                {
                    _logger.Debug?.Write($"ExecutePromptInternalAsync ::: attach debugger");
                    context.IsDebuggerAttached = await _driverAsyncBrowserService.AttachDebuggerAsync(context.Node);
                }

                var promptResponse = await ExecuteActionsInternalAsync(prompts, context, token);
                var result = new PromptEntryResponse
                {
                    Iterations = new[] { promptResponse },
                    Prompt = prompt
                };
                // Looping stops when the prompt does not enable it, when the service marks the
                // step as final, or when IsExitRequested reports the iteration or time limit.
                // Example: with MaxIterations 3, exit is requested after LoopIteration 2, giving
                // three iterations.
                if (!prompt.EnableLoopExecution || prompts.IsFinal || context.IsExitRequested())
                {
                    return result;
                }

                // The step just executed is recorded with the page it ran on and the raw actions
                // sent back, so the next request can see the history.
                var previousStepData = new PreviousStepData
                {
                    Url = context.Url,
                    Title = context.Title,
                    Description = prompts.StepDescription,
                    Actions = promptResponse.Actions.Select(a => a.InputAction).ToArray()
                };

                context.PreviousSteps.Add(previousStepData);

                // Clearing the cache also drops the derived DOMElements and ElementsById. The
                // recursive call with refreshDOM true then snapshots the page as the actions left
                // it.
                context.SemanticCache = null;
                context.LoopIteration++;
                var nextPromptResponse = await ExecutePromptInternalAsync(context, true, token);

                // A nested call can return null on cancellation. In that case only the iterations
                // gathered so far are kept. Otherwise they are appended in order: this iteration
                // first, then the deeper ones.
                if (nextPromptResponse?.Iterations is not null)
                {
                    return result with
                    {
                        Iterations = result.Iterations.Concat(nextPromptResponse.Iterations).ToArray()
                    };
                }
                return result;
            }
            catch (Exception ex)
            {
                // This also catches exceptions rethrown by a deeper loop iteration. At the first
                // attempt (refreshDOM false) such an exception leads to the retry below.
                _logger.Exception(ex);
                exception = ex;
            }

            if (exception is not null)
            {
                // A call that already ran on a fresh snapshot is not retried again. This caps the
                // retries at one per first attempt: for example, a first attempt fails, the retry
                // refreshes and fails, and that second failure is reported.
                if (refreshDOM)
                {
                    _logger.Debug?.Write($"ExecutePromptInternalAsync ::: THROW EXCEPTION");

                    if (!context.IsContinueOnErrorEnabled)
                    {
                        // ExceptionDispatchInfo rethrows the original exception with its original
                        // stack trace, rather than one that starts here.
                        ExceptionDispatchInfo.Capture(exception).Throw();
                    }
                    else
                    {
                        // The error entry carries the current LoopIteration, so the caller can
                        // tell which iteration of the loop failed.
                        var errorResponse = new PromptEntryResponse
                        {
                            Prompt = prompt,
                            Iterations = new PromptEntryIterationResponse[]
                            {
                                new()
                                {
                                    LoopIteration = context.LoopIteration,
                                    ExecutionException = exception.ToTelemetryException()
                                }
                            }
                        };
                        return errorResponse;
                    }

                }

                // if error then one retry with refreshDOM
                _logger.Debug?.Write($"ExecutePromptInternalAsync ::: exception occured -> RETRY once to refresh the context");
                // The retry reruns the whole iteration after refreshing the context. Previous
                // steps and the iteration counter are kept as they stand.
                var response = await ExecutePromptInternalAsync(context, true, token);
                return response;
            }
            // no need to return here, exit function after try block
            return null;
        }

        /// <summary>
        /// Waits up to two seconds for the page to finish loading and then takes a semantic
        /// snapshot. When one is obtained, it reads the page URL and title. It returns false and
        /// leaves Url and Title unchanged when no snapshot is available.
        /// </summary>
        private async Task<bool> RefreshContextAsync(
            PromptToActionContext context,
            CancellationToken token)
        {
            _logger.Debug?.Write("RefreshContextAsync ::: START");
            _logger.Debug?.Write("RefreshContextAsync ::: START WaitLoadCompletedAsync");
            // Waiting for load completion first lowers the chance of capturing a page that is
            // still rendering.
            await _activityActionService.WaitLoadCompletedAsync(new WaitLoadCompletedData
            {
                NodeX = context.Node,
                MaxDuration = 2.SecondsToMilliseconds()
            }, token);

            _logger.Debug?.Write("RefreshContextAsync ::: WaitLoadCompletedAsync is DONE");

            context.SemanticCache = await GetSemanticCacheAsync(context.Node, context.Consumer, token);
            if (context.SemanticCache is null)
            {
                return false;
            }

            // Url and Title are read after the snapshot, so they describe the same page state that
            // is sent to the service and stored in previous steps.
            context.Url = await _driverAsyncService.GetAttributeAsync<string>(context.Node, UiNodeAttribute.Url);
            _logger.Debug?.Write($"ExecuteAsync ::: url attribute = {context.Url}");

            context.Title = await _driverAsyncService.GetAttributeAsync<string>(context.Node, UiNodeAttribute.Title);
            _logger.Debug?.Write($"ExecuteAsync ::: title attribute = {context.Title}");
            return true;
        }

        /// <summary>
        /// Requests a chat-purpose semantic cache, including text nodes and ads, through the Retry
        /// helper with 300 ms between attempts. Only a cache that contains at least one element is
        /// accepted.
        /// </summary>
        private async Task<ISemanticCache> GetSemanticCacheAsync(
            IUiNodeX node,
            string consumer,
            CancellationToken token)
        {
            _logger.Debug?.Write("GetSemanticCacheAsync ::: START");
            var result = await Retry<ISemanticCache>.DoAsync(async () =>
            {   // retry loop
                var semanticCache = await _semanticRuntimeService.GetSemanticCacheAsync(
                    node,
                    new SemanticCacheOptions
                    {
                        EnableGroups = false,
                        EnableTextNodes = true,
                        Purpose = SemanticCachePurpose.Chat,
                        EnableWaitForStabilization = true,
                        EnableAds = true
                    },
                    token);

                // A non-empty error message from the runtime is turned into an exception rather
                // than being treated as an empty result.
                if (!string.IsNullOrWhiteSpace(semanticCache?.ErrorMessage))
                {
                    throw new UiAutomationException(semanticCache?.ErrorMessage);
                }

                // A cache with no elements is not accepted, because the service needs elements to
                // refer to by id.
                if ((semanticCache is { Elements.Count: > 0 }))
                {
                    _logger.Debug?.Write($"GetSemanticCacheAsync ::: OK with {semanticCache?.Elements?.Count} elements");
                    return semanticCache;
                }

                _logger.Debug?.Write($"GetSemanticCacheAsync ::: FAILED, DELAY and RETRY");
                // A null or empty cache yields default, the same value a caller sees when no
                // usable cache was obtained.
                return default;
            },
            0,
            3,
            new DelayOptions() { DelayBetweenRetries = 300 }); // 3 refresh has been observed on DOMCache on page load of https://www.britannica.com/

            return result;
        }

        /// <summary>
        /// Executes the step actions of one service reply in order and builds the iteration
        /// response, which includes timing, page info and the screenshot the plan was based on. The
        /// first UiAutomationException ends the sequence. Other exception types propagate to
        /// ExecutePromptInternalAsync.
        /// </summary>
        private async Task<PromptEntryIterationResponse> ExecuteActionsInternalAsync(
            PromptToActivitiesResult result,
            PromptToActionContext context,
            CancellationToken token)
        {
            context.Log(string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ServerResponse, result.StepDescription));
            var actions = new List<PromptSingleActionResponse>();

            // Start and end times use local DateTime.Now and cover only the action execution, not
            // the service call.
            var startTime = DateTime.Now;
            foreach (var action in result.StepActions)
            {
                try
                {
                    var actionResponse = await ExecuteActionAsync(action, context, token);
                    // Each response is enriched with the raw action and the DOM element whose id
                    // matches the action's ElementId. The element is null when there is no match.
                    actions.Add(actionResponse with
                    {
                        InputAction = action.RawAction,
                        DOMElement = context.DOMElements.FirstOrDefault(e => e.Id == action.ElementId),
                    });

                    _logger.Debug?.Write($"ExecuteActionsInternalAsync ::: EXECUTION OK {actionResponse}");
                    // Output text is written back onto the step action, so the action object
                    // carries its own result.
                    if(!string.IsNullOrWhiteSpace(actionResponse.OutputText))
                    {
                        action.Result = actionResponse.OutputText;
                    }
                }
                catch (UiAutomationException ex)
                {
                    // The failure is stored on the action and recorded as an entry with its
                    // telemetry exception. Later actions in the same step are skipped, because
                    // they may depend on this one.
                    _logger.Exception(ex);                    
                    action.ExecutionErrorMessage = ex.Message;
                    context.Log(string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.FailedToExecuteAction, ex.Message));
                    actions.Add(new PromptSingleActionResponse
                    {
                        ActionType = action.ActionType,
                        DOMElement = context.DOMElements.FirstOrDefault(e => e.Id == action.ElementId),
                        InputAction = action.RawAction,
                        ExecutionException = ex.ToTelemetryException()
                    });
                    break;
                }
            }

            var endTime = DateTime.Now;
            // The screenshot comes from the cache used to plan this step, not from a capture taken
            // after the actions ran.
            return new PromptEntryIterationResponse
            {
                Actions = actions,
                LoopIteration = context.LoopIteration,
                ImageBase64 = context.SemanticCache.GetImageBase64(),
                Url = context.Url,
                Title = context.Title,
                StartTime = startTime,
                EndTime = endTime,
            };
        }

        /// <summary>
        /// Resolves the action type and value, logs the action, and sends it to one of three paths:
        /// finish, extraction or set-value, or a generic prompt action on the target element or
        /// node.
        /// </summary>
        private async Task<PromptSingleActionResponse> ExecuteActionAsync(
            PromptToActivitiesResult.StepAction action,
            PromptToActionContext context,
            CancellationToken token)
        {
            // A prompt with an explicit Action overrides the type the service chose. Example: the
            // prompt says None and the service says SelectItem in a browser, so the type becomes
            // SetValue.
            var type = context.Prompt.Action == PromptActionType.None ? action.ActionType : context.Prompt.Action;
            if (context.IsBrowser && (type is PromptActionType.SelectItem))
            {
                type = PromptActionType.SetValue;
            }

            // The prompt's Parameter takes priority over any value derived from the action.
            // Without it, extraction uses the action's prompt, scrolling uses its direction, and
            // everything else uses DefaultValue.
            var value = context.Prompt.Parameter;
            if (value is null)
            {
                if (type is PromptActionType.ExtractInfoFromScreen)
                {
                    value = action.GetPrompt();
                }
                else if (type is PromptActionType.MouseScroll)
                {
                    value = action.GetScrollDirection();
                }
                else
                {
                    value = action.DefaultValue;
                }
            }

            var coordinates = action.GetCoordinates();
            _logger.Debug?.Write($@"ExecuteActionAsync ::: START action data ActionType={type}, Value={value}, Coords={coordinates}, Description={action.Description}");
            // Value and label segments are added only when they are non-blank. The action name is
            // logged instead of the type when the type is None.
            context.Log(string.Concat(
                string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LogAction, type == PromptActionType.None ? action.ActionName : (object)type),
                !string.IsNullOrWhiteSpace(value?.ToString())
                    ? "; " + string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LogValue, value)
                    : null,
                !string.IsNullOrWhiteSpace(action.GetLabel())
                    ? "; " + string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LogLabel, action.GetLabel())
                    : null,
                "; ",
                string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LogDescription, action.Description)));

            // Finish performs no UI interaction and only returns the result the service attached
            // to the action.
            if (type is PromptActionType.Finish)
            {
                return new PromptSingleActionResponse
                {
                    ActionType = type,
                    ExecutionActionResult = action.GetResult(),
                };
            }

            // An action flagged as finish but without coordinates also ends without interaction.
            // With coordinates, it falls through and is executed.
            if (action.IsFinish && !coordinates.HasValue)
            {
                return new PromptSingleActionResponse
                {
                    ActionType = type,
                };
            }

            // define target semantic element
            ISemanticElement semanticElement = null;
            // An id that is missing from the current snapshot means the service referred to an
            // element that is not on the page. This throws instead of acting on the wrong target.
            if (action.ElementId is not null)
            {
                if (!context.ElementsById.TryGetValue(action.ElementId.Value, out semanticElement))
                {
                    _logger.Debug?.Write($"ExecuteActionAsync ::: FAILED to find elemId={action.ElementId}");
                    throw new InvalidNodeException();
                }
            }

            if (semanticElement is not null)
            {
                _logger.Debug?.Write($@"ExecuteActionAsync ::: semantic element data ElementType={semanticElement.ElementType}, ElementDescription={semanticElement.Description}, Type={semanticElement.GetType().Name}");

                // Highlighting is skipped when the action itself is Highlight, so the element is
                // not highlighted twice.
                await HighlightIfEnabledAsync(
                    semanticElement.UiNode,
                    isHighlightEnabled: context.EnableHighlights && (type != PromptActionType.Highlight),
                    token);
            }

            if (type is PromptActionType.ExtractInfoFromScreen)
            {
                return await ExtractInfoFromScreenAsync(action, context, token);
            }
            else if (type is PromptActionType.SetValue)
            {
                // The value is passed with "as string", so a non-string value reaches
                // SetValueAsync as null.
                return await SetValueAsync(semanticElement, value as string, context, token);
            }

            // The shared default options are copied with "with", so per-action settings never
            // change the field. Missing coordinates become offsets of 0.
            var _executeActionOptions = _defaultOptions with
            {
                ActionType = type,
                InputMethod = context.InputMethod,
                Parameter = value,
                OffsetX = coordinates?.X ?? 0,
                OffsetY = coordinates?.Y ?? 0,
                MousePosition = NPosition.Center
            };

            // Without a resolved element, the action targets the whole browser node.
            var result = await _activityActionService.ExecutePromptActionAsync(
                targetNode: semanticElement?.UiNode ?? context.Node,
                options: _executeActionOptions,
                token);
            // A click on a submit button is followed by a one-second pause, so that the next
            // snapshot sees the submitted result.
            if ((type == PromptActionType.Click) && (semanticElement?.GetButtonInfo()?.Type == ButtonType.Submit))
            {
                // give time for submit action (e.g. MethodPost), in an improved version we could call a SemanticCache update that waits form stabilization
                await Task.Delay(1000, token);
            }
            return result;
        }

        #endregion

        #region Action methods

        /// <summary>
        /// Sends the current DOM elements, screenshot, title and URL, together with the action's
        /// prompt, to the extraction service. The request itself is returned alongside the result
        /// as execution data.
        /// </summary>
        private async Task<PromptSingleActionResponse> ExtractInfoFromScreenAsync(
            PromptToActivitiesResult.StepAction action,
            PromptToActionContext context,
            CancellationToken token)
        {

            var extractScreenDataRequest = new ExtractScreenDataRequest
            {
                NodeX = context.Node,
                Prompt = action.GetPrompt(),
                PromptId = context.PromptId?.ToString(),
                DOMElements = context.DOMElements,
                CustomServiceUrl = context.ScreenExtractUrl,
                ImageBase64 = context.SemanticCache.GetImageBase64(),
                PageTitle = context.Title,
                PageUrl = context.Url
            };

            var result = await _extractDataFromScreenService.ExtractScreenAsync(
                extractScreenDataRequest,
                token);

            return new PromptSingleActionResponse
            {
                ActionType = PromptActionType.ExtractInfoFromScreen,
                ExecutionActionResult = result,
                ExecutionActionData = extractScreenDataRequest,
                Label = action.GetLabel()
            };
        }

        /// <summary>
        /// Sets a value on the semantic element using the current cache and input method, with
        /// validation and operation consumption turned off. It reads semanticElement.UiNode, so it
        /// needs a resolved element.
        /// </summary>
        private async Task<PromptSingleActionResponse> SetValueAsync(
            ISemanticElement semanticElement,
            string parameter,
            PromptToActionContext context,
            CancellationToken token)
        {
            var setValueData = new SetValueData
            {
                Cache = context.SemanticCache,
                Element = semanticElement,
                EnableValidation = false,
                InputMethod = context.InputMethod,
                IsOperationConsumptionRequired = false,
                Value = parameter,
                NodeX = semanticElement.UiNode,
                // don't copy the entire experience, like baseValue or autoCompleteSelectionCount
            };

            await _semanticActivityActionService.SetValueAsync(setValueData, token);

            return
                new PromptSingleActionResponse
                {
                    ActionType = PromptActionType.SetValue,
                    ExecutionActionData = setValueData
                };
        }

        /// <summary>
        /// Highlight failures are logged and swallowed, so a visual aid can never stop the real
        /// action.
        /// </summary>
        private async Task HighlightIfEnabledAsync(
            IUiNodeX node,
            bool isHighlightEnabled,
            CancellationToken token)
        {
            if (!isHighlightEnabled)
            {
                return;
            }

            _logger.Debug?.Write($"ExecuteActionAsync ::: highlight element for DEBUG");
            try
            {
                await _activityActionService.ExecutePromptActionAsync(
                    targetNode: node,
                    options: new PromptActionOptions { ActionType = PromptActionType.Highlight },
                    token);
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A non-blank custom ServiceURL takes priority. Both endpoints are built from it after a
        /// trailing slash is ensured. Example: a base of "x/api" gives "x/api/agent-act-on-screen"
        /// and "x/api/agent-screen-extract".
        /// </summary>
        private async Task<(string ActOnScreenUrl, string ScreenExtractUrl)> GetServiceUrlsAsync(PromptToActionRequest request)
        {
            var customServiceUrl = request.CustomConfig?.ServiceURL;
            if (!string.IsNullOrWhiteSpace(customServiceUrl))
            {
                string url = customServiceUrl;
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }

                var actOnScreenServiceUrl = url + "agent-act-on-screen";
                var screenExtractServiceUrl = url + "agent-screen-extract";
                return (actOnScreenServiceUrl, screenExtractServiceUrl);
            }

            // Without a custom URL, both endpoints come from the access provider, one call each.
            var actOnScreenUrl = await _accessProviderService.GetActOnScreenUrlAsync();
            var extractUrl = await _accessProviderService.GetScreenExtractUrlAsync();
            return (actOnScreenUrl, extractUrl);
        }

        #endregion

        #region Nested structures

        /// <summary>
        /// Holds the settings fixed per request (init-only) and the state that changes per prompt
        /// and per iteration. It also holds the current semantic snapshot with lookups derived from
        /// it, and the iteration and time limits.
        /// </summary>
        private record PromptToActionContext
        {
            /// <summary>
            /// Set once when the record is created. IsExitRequested measures the timeout from this
            /// moment.
            /// </summary>
            public DateTime StartTime { get; init; } = DateTime.Now;

            public IUiNodeX Node { get; init; }
            public bool IsBrowser { get; init; }
            public string Consumer { get; init; }

            public string ActOnScreenUrl { get; init; }
            public string ScreenExtractUrl { get; init; }

            public string ModelName { get; init; }
            public bool IsContinueOnErrorEnabled { get; init; }

            // Executions-properties
            public bool EnableHighlights { get; init; }
            public InputMethod InputMethod { get; init; }

            /// <summary>
            /// These settable members are rewritten for each prompt by ExecuteAsync and for each
            /// snapshot by RefreshContextAsync.
            /// </summary>
            public PromptEntry Prompt { get; set; }
            public Guid? PromptId { get; set; }
            public string Url { get; set; }
            public string Title { get; set; }
            public int LoopIteration { get; set; }

            public int MaxIterations { get; init; }
            public double TimeoutInSeconds { get; init; }
            public ILogger Logger { get; init; }
            public RuntimeLogLevel LogLevel { get; init; }

            private ISemanticCache _semanticCache;
            /// <summary>
            /// Setting a new cache, null included, clears the derived DOMElements and ElementsById.
            /// They are then rebuilt lazily from the new snapshot on next access.
            /// </summary>
            public ISemanticCache SemanticCache
            {
                get => _semanticCache;
                set
                {
                    _semanticCache = value;
                    _domElements = null;
                    _elementsById = null;
                }
            }

            private DOMElement[] _domElements;
            /// <summary>
            /// Computed on first access and kept until the cache changes.
            /// </summary>
            public DOMElement[] DOMElements => _domElements ??= _semanticCache.GetDOMElements(true);

            private Dictionary<int, ISemanticElement> _elementsById;
            /// <summary>
            /// Null when there is no cache or it has no elements. Elements with duplicate ids would
            /// make ToDictionary throw.
            /// </summary>
            public IReadOnlyDictionary<int, ISemanticElement> ElementsById => _elementsById ??= SemanticCache?.Elements?.ToDictionary(e => e.Id);

            /// <summary>
            /// Get-only list, so it is cleared for each prompt rather than replaced.
            /// ExecutePromptInternalAsync appends one entry per completed loop iteration.
            /// </summary>
            public List<PreviousStepData> PreviousSteps { get; } = new List<PreviousStepData>();
            public bool IsDebuggerAttached { get; set; }

            /// <summary>
            /// Writes to the runtime logger unless no logger is set or logging is OFF. The
            /// Important level maps to Information, and every other level maps to Verbose.
            /// </summary>
            public void Log(string message)
            {
                if ((Logger is null) || (LogLevel == RuntimeLogLevel.OFF))
                {
                    return;
                }

                var traceEvent = TraceEventType.Verbose;
                if (LogLevel == RuntimeLogLevel.Important)
                {
                    traceEvent = TraceEventType.Information;
                }
                Logger?.Log(message, traceEvent);
            }

            /// <summary>
            /// Checked only after an iteration finishes, so neither limit interrupts an iteration
            /// in progress. A value of 0 for either limit disables it.
            /// </summary>
            public bool IsExitRequested()
            {
                // LoopIteration is zero-based, hence MaxIterations - 1. Example: MaxIterations 1
                // requests exit after iteration 0, giving a single pass.
                if ((MaxIterations > 0) && (LoopIteration >= (MaxIterations - 1)))
                {
                    return true;
                }

                // Elapsed time counts from StartTime, so it includes all earlier prompts of the
                // same request.
                if (TimeoutInSeconds > 0)
                {
                    if ((DateTime.Now - StartTime).TotalSeconds > TimeoutInSeconds)
                        return true;
                }
                return false;
            }
        }

        #endregion

        #region Read-only/Readonly fields

        private readonly IPromptToActivitiesGeneratorService _promptToActivitiesGeneratorService;
        private readonly IActivityActionService _activityActionService;
        private readonly IDriverAsyncBrowserService _driverAsyncBrowserService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IAccessProviderService _accessProviderService;
        private readonly ISemanticRuntimeService _semanticRuntimeService;
        private readonly ISemanticActivityActionService _semanticActivityActionService;
        private readonly IExtractDataFromScreenService _extractDataFromScreenService;
        private readonly ITaggedLogger _logger;
        /// <summary>
        /// Defaults for generic prompt actions: a 0.3 s delay after each action, a 30 s timeout,
        /// and the Selection empty-field mode. Each action gets its own copy.
        /// </summary>
        private readonly PromptActionOptions _defaultOptions = new()
        {
            DelayAfterMs = 0.3.SecondsToMilliseconds(),
            Timeout = 30.SecondsToMilliseconds(),
            EmptyFieldMode = NEmptyFieldMode.Selection
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of PromptToActionService
        /// </summary>
        public PromptToActionService(
            IPromptToActivitiesGeneratorService promptToActivitiesGeneratorService,
            IActivityActionService activityActionService,
            IDriverAsyncBrowserService driverAsyncBrowserService,
            IDriverAsyncService driverAsyncService,
            IAccessProviderService accessProviderService,
            ISemanticRuntimeService semanticRuntimeService,
            ISemanticActivityActionService semanticActivityActionService,
            IExtractDataFromScreenService extractDataFromScreenService,
            ITaggedLoggerFactory loggerFactory)
        {
            // Every dependency is stored as given. The logger is created from the factory, tagged
            // for this class.
            _promptToActivitiesGeneratorService = promptToActivitiesGeneratorService;
            _activityActionService = activityActionService;
            _driverAsyncBrowserService = driverAsyncBrowserService;
            _driverAsyncService = driverAsyncService;
            _accessProviderService = accessProviderService;
            _semanticRuntimeService = semanticRuntimeService;
            _semanticActivityActionService = semanticActivityActionService;
            _extractDataFromScreenService = extractDataFromScreenService;
            _logger = loggerFactory.Create<PromptToActionService>();
        }

        #endregion
    }
}
