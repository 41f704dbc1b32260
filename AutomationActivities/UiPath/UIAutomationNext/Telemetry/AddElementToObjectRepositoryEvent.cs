using System;

namespace UiPath.UIAutomationNext.Telemetry
{
    /// <summary>
    /// Telemetry of an element added to the object repository.
    /// </summary>
    public class AddElementToObjectRepositoryEvent
    {
        public bool FromObjectRepository { get; set; }

        public bool IsEdit { get; set; }

        public Guid Guid { get; set; }
    }
}
