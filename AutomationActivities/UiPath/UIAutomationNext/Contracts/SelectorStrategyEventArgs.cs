using System;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class SelectorStrategyEventArgs : EventArgs
    {
        /// <summary>
        /// Only used to build Empty, whose Strategy holds the default value of SelectorStrategy.
        /// </summary>
        private SelectorStrategyEventArgs() { }

        /// <summary>
        /// Initializes a new <see cref="SelectorStrategyEventArgs"/>
        /// </summary>
        /// <param name="strategy">The used strategy.</param>
        public SelectorStrategyEventArgs(SelectorStrategy strategy) => Strategy = strategy;

        /// <summary>
        /// The used strategy.
        /// </summary>
        public SelectorStrategy Strategy { get; }

        /// <summary>
        /// The default <see cref="SelectorStrategyEventArgs"/> instance.
        /// </summary>
        public static readonly SelectorStrategyEventArgs Empty = new SelectorStrategyEventArgs();
    }
}
