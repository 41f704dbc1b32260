/*
 * Immutable record carrying a match's Id and Score, copied one-to-one from a MatchViewModel by
 * FromModel.
 */
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs
{
    // ReSharper disable PropertyCanBeMadeInitOnly.Global
    // ReSharper disable UnusedAutoPropertyAccessor.Global

    record MatchDto
    {
        public string Id { get; init; }

        public double Score { get; init; }

        /// <summary>
        /// Reads only these two values, so later changes to the model do not reach the returned
        /// record.
        /// </summary>
        public static MatchDto FromModel(MatchViewModel model)
        {
            return new MatchDto
            {
                Id = model.Id,
                Score = model.Score,
            };
        }
    }
}
