using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IExpressionTokenizerService
    {
        /// <summary>
        /// Will tokenize <paramref name="expression"/> enabling UI to apply different styling based on token type
        /// </summary>
        /// <param name="expression">
        /// Some text of an arbitrary nature, i.e. "Foo0099 %..."
        /// </param>
        /// <returns>
        /// A list of tokens representing the elements of the expression. Represented
        /// in their order of appearance.
        /// </returns>
        IEnumerable<TokenModel> Tokenize(string expression);

        /// <summary>
        /// api is typed object, so nothing checks what is passed at compile time.
        /// </summary>
        void Initialize(object api);
    }
}
