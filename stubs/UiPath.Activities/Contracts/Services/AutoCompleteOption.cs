// Stand-in for UiPath.Activities.Contracts.Services.AutoCompleteOption of the design host: one entry
// that the host's expression autocomplete offers, with the expression it inserts.
using System;
using System.Collections.Generic;

namespace UiPath.Activities.Contracts.Services
{
    public class AutoCompleteOption
    {
        public string Label { get; set; }

        public string IconBrushUri { get; set; }

        public string Expression { get; set; }

        public Type ExpressionType { get; set; }

        public IEnumerable<AutoCompleteOption> Children { get; set; }

        /// <summary>How the host applies the expression; it replaces the current one by default.</summary>
        public virtual string ActionType => "ReplaceExpression";
    }
}
