/*
 * Pairs a key with a command and an optional value; the empty constructor allows building one with
 * object initializers.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal class ValueTransformation
    {
        public ValueTransformation()
        {

        }

        public ValueTransformation(string key, string command, string value = null)
        {
            this.Key = key;
            this.Command = command;
            this.Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Command { get; set; }
    }
}
