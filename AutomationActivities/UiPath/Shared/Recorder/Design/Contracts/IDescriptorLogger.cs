/*
 * Writes a single text message to a descriptor log.
 */
namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IDescriptorLogger
    {
        void Log(string message);
    }
}
