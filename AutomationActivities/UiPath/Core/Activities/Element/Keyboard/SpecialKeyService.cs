using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Core.Activities.Element.Keyboard
{
    /// <summary>
    /// The special keys a keyboard activity or trigger can name, as the designers list them.
    /// </summary>
    public class SpecialKeyService
    {
        public static SpecialKeyService Instance { get; } = new SpecialKeyService();

        /// <summary>
        /// The names of the special keys in lower case, each once, in the order the enum declares them.
        /// </summary>
        public IEnumerable<string> GetSpecialKeys()
        {
            return Enum.GetNames(typeof(SpecialKey)).Select(n => n.ToLowerInvariant()).Distinct().ToList();
        }
    }
}
