using System.Globalization;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// A variable that the selectors of an object repository entry use, as the entry stores it:
    /// its name, the name of its type and its default value as text.
    /// </summary>
    public class ObjectRepositoryVariable
    {
        public string Name { get; set; }

        public string TypeName { get; set; }

        public string DefaultValue { get; set; }

        internal static ObjectRepositoryVariable FromVariable(VariableInfo variable)
        {
            return new ObjectRepositoryVariable
            {
                Name = variable.Name,
                TypeName = variable.Type?.Name,
                DefaultValue = Convert.ToString(variable.DefaultValue, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// The variable again, with its default value read back as its type; a value that does
        /// not read as the type is dropped.
        /// </summary>
        internal VariableInfo ToVariable()
        {
            var variable = new VariableInfo(Name, null, TypeName);
            if (DefaultValue == null || variable.Type == null)
            {
                return variable;
            }

            if (variable.Type == typeof(string))
            {
                variable.DefaultValue = DefaultValue;
            }
            else if (variable.Type == typeof(int) && int.TryParse(DefaultValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                variable.DefaultValue = number;
            }

            return variable;
        }
    }
}
