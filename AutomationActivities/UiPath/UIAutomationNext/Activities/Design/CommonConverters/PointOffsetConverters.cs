/*
 * Converts a target's point offset between the activity model and the API DTO, in both directions,
 * and a null input gives null either way. ToDto reads X and Y through
 * GetInArgumentValue().GetValueOrDefault(), so a coordinate with no value becomes 0. FromDto wraps
 * the numbers in literal InArgument<int> values.
 */
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;

namespace UiPath.UIAutomationNext.Activities.Design.CommonConverters
{
    internal static class PointOffsetConverters
    {
        public static API.Models.PointOffsetDto ToDto(this PointOffset selectedTargetPointOffset)
        {
            if (selectedTargetPointOffset == null)
            {
                return null;
            }

            return new API.Models.PointOffsetDto()
            {
                X = selectedTargetPointOffset.X.GetInArgumentValue().GetValueOrDefault(),
                Y = selectedTargetPointOffset.Y.GetInArgumentValue().GetValueOrDefault(),
                Position = selectedTargetPointOffset.Position,
            };
        }

        public static PointOffset FromDto(this API.Models.PointOffsetDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            // A zero offset at the centre is treated as no offset at all. For example, X 0, Y 0
            // and Position Center come back as null, not as an empty PointOffset, so such an
            // offset does not survive a round trip as an object.
            if (dto.X == 0 && dto.Y == 0 && dto.Position == UiPath.UIAutomationNext.Enums.NPosition.Center)
            {
                return null;
            }

            return new PointOffset()
            {
                X = new System.Activities.InArgument<int>(dto.X),
                Y = new System.Activities.InArgument<int>(dto.Y),
                Position = dto.Position,
            };
        }
    }
}
