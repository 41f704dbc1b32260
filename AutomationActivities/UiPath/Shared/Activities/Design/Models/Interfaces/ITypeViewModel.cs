/*
 * Exposes a model item and a set of keys, and lets callers add special keys.
 */
using System.Activities.Presentation.Model;
using System.Collections.Generic;

namespace UiPath.Shared.Activities.Design.Models.Interfaces
{
    internal interface ITypeViewModel
    {
        ModelItem ModelItem { get; }

        IEnumerable<string> AllKeys { get; }

        void AddSpecialKey(string value);
    }
}
