using System;

namespace UiPath.UIAutomationNext.Utils
{
    /// <summary>
    /// The wait between two attempts of Retry.DoAsync: DelayBetweenRetries, multiplied by
    /// BackOffRate once per attempt made, up to MaxMultiplier times DelayBetweenRetries.
    /// A number of milliseconds converts to a fixed delay.
    /// </summary>
    internal class DelayOptions
    {
        public static DelayOptions None => new DelayOptions();
        public static DelayOptions Disabled => new DelayOptions();
        public static DelayOptions Short => new DelayOptions { DelayBetweenRetries = 300 };

        public int DelayBetweenRetries { get; set; }
        public double BackOffRate { get; set; } = 1;
        public double MaxMultiplier { get; set; } = 1;

        public static implicit operator DelayOptions(int delayBetweenRetries) => new DelayOptions { DelayBetweenRetries = delayBetweenRetries };

        public static explicit operator int(DelayOptions options) => options?.DelayBetweenRetries ?? 0;

        public int GetDelay(int attempt)
        {
            var multiplier = Math.Min(Math.Pow(BackOffRate, attempt), Math.Max(1, MaxMultiplier));
            return (int)(DelayBetweenRetries * multiplier);
        }
    }
}
