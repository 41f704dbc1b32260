using System;
using System.Collections.Generic;
using System.Threading;

namespace UiPath.Core
{
    /// <summary>
    /// Checks, while a selector is edited, whether it still finds an element: at once when asked,
    /// and then every second while started, each time the selector text has changed. The result
    /// (found, highlightable, the variables that have no value) goes to the callback on a pool
    /// thread.
    /// </summary>
    public class SelectorValidationTimer : IDisposable
    {
        private const int IntervalMs = 1000;

        private readonly Func<Selector> _getSelector;
        private readonly Action<bool, bool, IReadOnlyCollection<string>> _onValidated;
        private readonly Func<Selector, UiElement> _createElement;
        private readonly IPlaceholderResolver _placeholderResolver;
        private readonly Func<UiNode> _desktop;
        private readonly object _lock = new object();
        private Timer _timer;
        private string _lastValidated;

        public SelectorValidationTimer(Func<Selector> getSelector, Action<bool, bool, IReadOnlyCollection<string>> onValidated,
            Func<Selector, UiElement> createElement, IPlaceholderResolver placeholderResolver)
        {
            _getSelector = getSelector;
            _onValidated = onValidated;
            _createElement = createElement ?? (_ => new UiElement());
            _placeholderResolver = placeholderResolver;
            _desktop = () => UiElement.DesktopNode?.Invoke();
            _timer = new Timer(_ => ValidateNow(onlyIfChanged: true), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Checks the selector on a pool thread; with <paramref name="onlyIfChanged"/> false it is
        /// checked even when its text is the one checked last.
        /// </summary>
        public void Validate(bool onlyIfChanged) => ThreadPool.QueueUserWorkItem(_ => ValidateNow(onlyIfChanged));

        public void Start() => _timer?.Change(0, IntervalMs);

        public void Stop() => _timer?.Change(Timeout.Infinite, Timeout.Infinite);

        /// <summary>
        /// Whether the selector finds an element, which <paramref name="result"/> then holds. A
        /// selector naming variables that have no value finds nothing and gives them back.
        /// </summary>
        public bool ValidateSelector(Selector selector, UiElement result, out IReadOnlyCollection<string> notDefinedVariables)
        {
            notDefinedVariables = Array.Empty<string>();
            if (selector == null || selector.GetTags().Count == 0)
            {
                return false;
            }

            var text = selector.ToString();
            if (_placeholderResolver != null)
            {
                text = _placeholderResolver.ResolveProperties(text, out var notDefined);
                if (notDefined != null && notDefined.Count > 0)
                {
                    notDefinedVariables = notDefined;
                    return false;
                }
            }

            UiNode node;
            try
            {
                node = _desktop()?.FromSelector(text);
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                return false;
            }

            if (node == null)
            {
                return false;
            }

            result?.Attach(node);
            return true;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void ValidateNow(bool onlyIfChanged)
        {
            lock (_lock)
            {
                if (_timer == null)
                {
                    return;
                }

                var selector = _getSelector();
                var text = selector?.ToString();
                if (onlyIfChanged && text == _lastValidated)
                {
                    return;
                }

                _lastValidated = text;
                using (var element = _createElement(selector))
                {
                    var valid = ValidateSelector(selector, element, out var notDefined);
                    _onValidated?.Invoke(valid, valid && element != null && element.IsHighlightable(), notDefined);
                }
            }
        }
    }
}
