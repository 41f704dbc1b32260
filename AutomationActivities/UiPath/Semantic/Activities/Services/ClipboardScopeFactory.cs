/*
 * Creates ClipboardScope instances over one shared IClipboardService; each CreateScope call takes
 * a fresh clipboard snapshot, because the snapshot happens in the ClipboardScope constructor.
 */
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class ClipboardScopeFactory : IClipboardScopeFactory
    {
        private readonly IClipboardService _clipboardService;

        public ClipboardScopeFactory(IClipboardService clipboardService)
        {
            _clipboardService = clipboardService;
        }

        public IClipboardScope CreateScope()
        {
            return new ClipboardScope(_clipboardService);
        }
    }
}
