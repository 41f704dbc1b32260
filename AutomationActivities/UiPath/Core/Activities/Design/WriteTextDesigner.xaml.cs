/*
 * Designer for a text-typing activity that appends a special-key token to the Text argument when a
 * key is picked from a combo box. The constructor rebuilds a static list of indented key names
 * with a header entry at index 0, then loads the XAML. On selection the name is trimmed and the
 * header is ignored. The token [k(name)] is then merged into whatever Text holds. A missing or
 * blank argument gets the bare token. A text expression gets it spliced inside a trailing quote or
 * concatenated. A string literal gets it appended to its value.
 */
using System.Collections.Generic;
using System.Activities;
using System.Windows;
using System.Windows.Controls;
using UiPath.Shared.Activities.Services;
using System.Activities.Expressions;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for WriteTextDesigner.xaml
    /// </summary>
    public partial class WriteTextDesigner : System.Activities.Presentation.ActivityDesigner
    {
        /// <summary>
        /// Header entry; the handler compares trimmed selections against it so picking it changes
        /// nothing.
        /// </summary>
        private const string _specialKeys = "Special Keys";
        /// <summary>
        /// Static and reassigned by every constructor, so all designer instances share the most
        /// recently built list.
        /// </summary>
        public static List<string> SpecialKeys { get; set; }
        public WriteTextDesigner()
        {
            // Names carry leading spaces; the handler strips them with TrimStart(' '), so "
            // f5" yields token [k(f5)].
            SpecialKeys = new List<string>()
            {
            "         add",
            "         alt",
            "         lalt",
            "         ralt",
            "         back",
            "         break",
            "         caps",
            "         ctrl",
            "         lctrl",
            "         rctrl",
            "         decimal",
            "         del",
            "         div",
            "         down",
            "         end",
            "         enter",
            "         numEnter",
            "         esc",
            "         f1",
            "         f2",
            "         f3",
            "         f4",
            "         f5",
            "         f6",
            "         f7",
            "         f8",
            "         f9",
            "         f10",
            "         f11",
            "         f12",
            "         home",
            "         ins",
            "         left",
            "         mul",
            "         num",
            "         num0",
            "         num1",
            "         num2",
            "         num3",
            "         num4",
            "         num5",
            "         num6",
            "         num7",
            "         num8",
            "         num9" ,
            "         pause",
            "         pgup",
            "         pgdn",
            "         right",
            "         scroll",
            "         shift",
            "         lshift",
            "         rshift",
            "         sleep",
            "         sub",
            "         tab",
            "         up"
            };
            // Header is inserted unindented at index 0 so it heads the list.
            SpecialKeys?.Insert(0, _specialKeys);
            InitializeComponent();
        }

        private void ComboboxControl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The routed event's OriginalSource is taken as the combo whose selection changed.
            var combo = e.OriginalSource as ComboBox;
            var value = combo.SelectedValue;
            if (value != null)
            {
                var specialKey = value.ToString().TrimStart(' ');
                if(specialKey == _specialKeys )
                {
                    return;
                }


                var currentArgument = ModelItem.Properties["Text"].ComputedValue as InArgument<string>;
                // No argument or no expression: Text becomes a new argument holding only the
                // token, e.g. picking tab gives [k(tab)].
                if (currentArgument == null || currentArgument.Expression == null)
                {
                    ModelItem.Properties["Text"].SetValue(new InArgument<string>($"[k({specialKey})]"));
                    return;
                }
                var expressionName = currentArgument.Expression as ITextExpression;
                if (expressionName != null)
                {
                    // Blank expression text is treated like a missing one and gets only the token.
                    if (string.IsNullOrWhiteSpace(expressionName.ExpressionText))
                    {
                        ModelItem.Properties["Text"].SetValue(new InArgument<string>($"[k({specialKey})]"));
                        return;
                    }

                    var updatedExpressionText = expressionName.ExpressionText;
                    // Blank text was excluded above, so the last character exists. An expression
                    // "Hi" ending in a quote becomes "Hi[k(tab)]", still one string. Something
                    // like name becomes name+ "[k(tab)]", a concatenation.
                    if (updatedExpressionText[updatedExpressionText.Length - 1] == '"')
                    {
                        updatedExpressionText = updatedExpressionText.Substring(0, updatedExpressionText.Length - 1) + $"[k({specialKey})]\"";
                    } 
                    else
                    {
                        updatedExpressionText = updatedExpressionText + $"+ \"[k({specialKey})]\"";
                    }
                    // The edited expression text is rebuilt into an argument through the helper
                    // and replaces Text.
                    var model = ArgumentFactoryHelper.CreateValueArgument<string>(updatedExpressionText);
                    ModelItem.Properties["Text"].SetValue(model);
                    return;
                }
                else //Literal<string>
                {
                    // Exact type check: only Literal<string> is handled here; any other expression
                    // type leaves Text unchanged.
                    if (currentArgument.Expression.GetType().Equals(typeof(Literal<string>)))
                    {
                        var expressionValue = currentArgument.Expression as Literal<string>;
                        // An empty literal gets only the token; otherwise the token is appended,
                        // so literal abc becomes abc[k(tab)].
                        if (expressionValue == null || string.IsNullOrEmpty(expressionValue.Value))
                        {
                            ModelItem.Properties["Text"].SetValue(new InArgument<string>($"[k({specialKey})]"));
                            return;
                        }
                        ModelItem.Properties["Text"].SetValue(new InArgument<string>(expressionValue.Value + $"[k({specialKey})]"));
                    }
                }
            }
        }
    }
}
