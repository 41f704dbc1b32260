/*
 * Async service that takes a validation context and a cancellation token and returns a task of the
 * validation result.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Contracts.Target
{
	internal interface ITargetValidationService : IService
	{
		Task<IValidationResult> ValidateAsync(IValidationContext context, CancellationToken token);
	}
}
