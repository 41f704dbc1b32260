/*
 * Describes one editable row in the selector editor: a value shared by one or more attribute
 * names, plus selection and parent flags. The setter for Value keeps the previous value in
 * OldValue.
 */
using System.Collections.Generic;
using System.Text;

namespace UiPath.Core.Activities.Design
{
    public class SelectorAttr
    {
        private string _value;
        public string Value
        {
            get => _value;
            set
            {
                // OldValue takes the prior value on each set, so the constructor's assignment
                // leaves it null.
                OldValue = Value;
                _value = value;
            }
        }

        public string OldValue { get; private set; }
        public List<string> Names { get; private set; }
        public bool IsSelected { get; set; }
        public bool CanChangeSelected { get; set; }
        public bool IsParent { get; set; }

        private string _name;
        /// <summary>
        /// Built on first read and cached afterwards.
        /// </summary>
        public string Name => _name ?? (_name = FormatNames());

        /// <summary>
        /// Joins names with commas, for example ["title", "text"] gives "title, text", and an empty
        /// list gives an empty string.
        /// </summary>
        private string FormatNames()
        {
            bool first = true;
            StringBuilder sb = new StringBuilder();
            foreach(var name in Names)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                first = false;
                sb.Append(name);
            }
            return sb.ToString();
        }

        public SelectorAttr(string value, List<string> names, bool isSelected = false, bool canChangeSelected = true, bool isParent = false)
        {
            this.Value = value;
            this.IsSelected = isSelected;
            this.CanChangeSelected = canChangeSelected;
            // A null list is replaced with an empty one so FormatNames can iterate safely.
            this.Names = names ?? new List<string>(0);
            this.IsParent = isParent;
        }
    }
}
